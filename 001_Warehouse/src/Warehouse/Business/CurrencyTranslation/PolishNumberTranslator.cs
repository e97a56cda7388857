namespace Warehouse.Business.CurrencyTranslation
{
	/// <summary>
	/// Translates amounts to words in Polish language.
	/// </summary>
	public class PolishNumberTranslator : NumberTranslator
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PolishNumberTranslator"/> class.
		/// </summary>
		public PolishNumberTranslator()
		{
		}
	}
}

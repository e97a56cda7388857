namespace Warehouse.Business.CurrencyTranslation
{
	/// <summary>
	/// Translates amounts to words in Czech language.
	/// </summary>
	public class CzechNumberTranslator : NumberTranslator
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CzechNumberTranslator"/> class.
		/// </summary>
		public CzechNumberTranslator()
		{
		}
	}
}

namespace Warehouse.Business.CurrencyTranslation
{
	/// <summary>
	/// Translates amounts to words in English language.
	/// </summary>
	public class EnglishNumberTranslator : NumberTranslator
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="EnglishNumberTranslator"/> class.
		/// </summary>
		public EnglishNumberTranslator()
		{
		}

		/// <summary>
		/// Retrieves text to be displayed between tens and ones.
		/// </summary>
		/// <returns>A string value</returns>
		protected override string GetTensSeparator()
		{
			// A hyphen goes between the tens and ones words, as in forty-two.
			return "-";
		}
	}
}

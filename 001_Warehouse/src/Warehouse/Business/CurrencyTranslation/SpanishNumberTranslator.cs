namespace Warehouse.Business.CurrencyTranslation
{
	/// <summary>
	/// Translates amounts to words in Spanish language.
	/// </summary>
	public class SpanishNumberTranslator : NumberTranslator
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SpanishNumberTranslator"/> class.
		/// </summary>
		public SpanishNumberTranslator() : base()
		{
		}

		/// <summary>
		/// Converts a numeric string with up to three digits to words.
		/// </summary>
		/// <param name="strNum">A number string.</param>
		/// <returns>A string value</returns>
		protected override string GetHundreds(string strNum)
		{
			string strHundreds = strNum.Substring(0, 1);

			switch (strHundreds)
			{
				case "0":
					return string.Format("{0}{1}", Translator.GetString("ZERO"), GetSeparator());

				case "1":
					// Exactly one hundred uses the singular form followed by the separator.
					return string.Format("CIENTO{0}", GetSeparator());

				default:
					// Hundreds above one add the plural suffix followed by the separator.
					return ConvertDigit(strHundreds) + "CIENTOS" + GetSeparator();
			}
		}

		/// <summary>
		/// Retrieves text to be displayed between tens and ones.
		/// </summary>
		/// <returns>A string value</returns>
		protected override string GetTensSeparator()
		{
			return " Y ";
		}
	}
}

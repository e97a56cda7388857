namespace Warehouse.Business.CurrencyTranslation
{
	/// <summary>
	/// Translates amounts to words in Armenian language.
	/// </summary>
	public class ArmenianNumberTranslator : NumberTranslator
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ArmenianNumberTranslator"/> class.
		/// </summary>
		public ArmenianNumberTranslator()
		{
		}

		/// <summary>
		/// Retrieves text to be displayed between tens and ones.
		/// </summary>
		/// <returns>A string value</returns>
		protected override string GetTensSeparator()
		{
			// The tens and ones words are joined directly, with nothing between them.
			return string.Empty;
		}
	}
}

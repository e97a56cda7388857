using System.Collections.Generic;
using Warehouse.Data;

namespace Warehouse.Business.CurrencyTranslation
{
	/// <summary>
	/// Translates amounts to words in German language.
	/// </summary>
	public class GermanNumberTranslator : NumberTranslator
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GermanNumberTranslator"/> class.
		/// </summary>
		public GermanNumberTranslator() : base()
		{
		}

		/// <summary>
		/// Retrieves a separator.
		/// </summary>
		/// <returns>A string value</returns>
		protected override string GetSeparator()
		{
			// German number words are written with no separator between the parts.
			return string.Empty;
		}

		/// <summary>
		/// Translates three groups of numbers into words.
		/// </summary>
		/// <param name="number">A string value with three numbers.</param>
		/// <param name="place">A place text.</param>
		/// <param name="count">A count of place.</param>
		/// <param name="result">A temporary result.</param>
		/// <returns>A string value</returns>
		protected override string TranslatePart(string number, IList<string> place, int count, string result)
		{
			// When the last three characters read "0" and the place is above 2, only "und" and the
			// place word are prepended. Lower places keep the base wording.
			if (Data.Str.Last(number, 3) == "0" && count > 2)
			{
				return "und" + place[count] + result;
			}

			return base.TranslatePart(number, place, count, result);
		}

		/// <summary>
		/// Retrieves a one text.
		/// </summary>
		/// <returns>A string value</returns>
		protected override string GetOne()
		{
			return "s";
		}

		/// <summary>
		/// Retrieves a text with tens and ones.
		/// </summary>
		/// <param name="strTens">A string value with tens.</param>
		/// <param name="tens">A string value with tens.</param>
		/// <returns>A string value</returns>
		protected override string GetTensAndOnes(string strTens, string tens)
		{
			// Ones come before tens, so 21 gives the ones word, the AND text, then the tens word.
			// If either word is empty, the other is returned alone.
			string strOnes = ConvertDigit(Data.Str.Last(strTens, 1));

			if (string.IsNullOrEmpty(strOnes))
			{
				return tens;
			}

			if (string.IsNullOrEmpty(tens))
			{
				return strOnes;
			}

			return strOnes + Translator.GetString("AND") + tens;
		}
	}
}

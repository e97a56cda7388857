using System.Collections.Generic;

namespace Warehouse.Business.CurrencyTranslation
{
	/// <summary>
	/// Translates amounts to words in Georgian language.
	/// </summary>
	public class GeorgianNumberTranslator : NumberTranslator
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GeorgianNumberTranslator"/> class.
		/// </summary>
		public GeorgianNumberTranslator()
		{
		}

		/// <summary>
		/// Retrieves a unit number.
		/// </summary>
		/// <param name="hundreds">A string value with hundreds.</param>
		/// <param name="hundredsValue">A string value with hundreds.</param>
		/// <param name="place">A place text.</param>
		/// <param name="count">A count of place.</param>
		/// <param name="result">An incoming result string.</param>
		/// <returns>A string value</returns>
		protected override string GetLargeUnit(string hundreds, string hundredsValue, IList<string> place, int count, string result)
		{
			string placeValue;

			// count picks the large unit word. Whether result is null or whitespace picks between
			// the two forms. Any count outside 2 to 8 adds no unit word.
			switch (count)
			{
				case 2:
					placeValue = string.IsNullOrWhiteSpace(result) ? "ათი" : "ათას";
					break;

				case 3:
					placeValue = string.IsNullOrWhiteSpace(result) ? "ასი" : "ასი";
					break;

				case 4:
					placeValue = string.IsNullOrWhiteSpace(result) ? "ოთხი" : "ოცი";
					break;

				case 5:
					placeValue = string.IsNullOrWhiteSpace(result) ? "ორმოცი" : "ორას";
					break;

				case 6:
					placeValue = string.IsNullOrWhiteSpace(result) ? "სამოცი" : "სამას";
					break;

				case 7:
					placeValue = string.IsNullOrWhiteSpace(result) ? "ოთხმოცი" : "ოთხასი";
					break;

				case 8:
					placeValue = string.IsNullOrWhiteSpace(result) ? "ათოთხმოცი" : "ათასი";
					break;

				default:
					placeValue = string.Empty;
					break;
			}

			// The parts are always joined with spaces, so an empty hundreds or result still leaves
			// its space in the text.
			return hundreds + " " + placeValue + " " + result;
		}

		/// <summary>
		/// Converts a numeric string up to 99 to words.
		/// </summary>
		/// <param name="strTens">A string value.</param>
		/// <returns>A string value</returns>
		protected override string ConvertTens(string strTens)
		{
			int intTens;

			intTens = int.Parse(strTens);

			// Values up to 20 use the base wording. Above that, the number is built in twenties.
			if (intTens <= 20)
			{
				return base.ConvertTens(strTens);
			}

			string strWord;
			// For example, 47 / 20 = 2 and 47 % 20 = 7, so the case-2 prefix is followed by the
			// word for 7. Values 21 to 39 give 1 and get the case-1 prefix.
			int intTemp = intTens / 20;

			switch (intTemp)
			{
				case 1:
					strWord = "ოცდა";
					break;

				case 2:
					strWord = "ორმოცდა";
					break;

				case 3:
					strWord = "სამოცდა";
					break;

				case 4:
					strWord = "ოთხმოცდა";
					break;

				default:
					strWord = string.Empty;
					break;
			}

			// Exact multiples of 20 drop the "and" of the prefix and end with "ი", e.g. forty.
			if (intTens % 20 == 0)
			{
				return strWord.Substring(0, strWord.Length - 2) + "ი";
			}

			strTens = (intTens % 20).ToString();

			// A remainder of 10 to 19 has two digits and goes to the base conversion. A remainder
			// of 1 to 9 goes to ConvertDigit.
			return strWord + " " + (strTens.Length == 2 ? base.ConvertTens(strTens) : ConvertDigit(strTens));
		}

		/// <summary>
		/// Retrieves text to be displayed between tens and ones.
		/// </summary>
		/// <returns>A string value</returns>
		protected override string GetTensSeparator()
		{
			return Translator.GetString("AND");
		}

		/// <summary>
		/// Converts a numeric string with up to three digits to words.
		/// </summary>
		/// <param name="strNum">A number string.</param>
		/// <returns>A string value</returns>
		protected override string GetHundreds(string strNum)
		{
			string strWord;

			// Only the first digit is read here. '0' falls to the default and gives an empty
			// stem.
			switch (strNum[0])
			{
				case '1':
					strWord = "ას";
					break;

				case '2':
					strWord = "ორას";
					break;

				case '3':
					strWord = "სამას";
					break;

				case '4':
					strWord = "ოთხას";
					break;

				case '5':
					strWord = "ხუთას";
					break;

				case '6':
					strWord = "ექვსას";
					break;

				case '7':
					strWord = "შვიდას";
					break;

				case '8':
					strWord = "რვაას";
					break;

				case '9':
					strWord = "ცხრაას";
					break;

				default:
					strWord = string.Empty;
					break;
			}

			// strNum needs at least three characters, or Substring throws. When the last two
			// digits are "00", one suffix is used; otherwise the other.
			if (strNum.Substring(1, 2) == "00")
			{
				return strWord + "ი";
			}

			return strWord + "და";
		}
	}
}

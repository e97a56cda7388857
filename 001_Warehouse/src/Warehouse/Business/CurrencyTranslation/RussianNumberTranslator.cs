using System.Collections.Generic;

namespace Warehouse.Business.CurrencyTranslation
{
	/// <summary>
	/// Translates amounts to words in Russian language.
	/// </summary>
	public class RussianNumberTranslator : NumberTranslator
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RussianNumberTranslator"/> class.
		/// </summary>
		public RussianNumberTranslator()
			: base()
		{
		}

		/// <summary>
		/// Converts a numeric string with up to three digits to words.
		/// </summary>
		/// <param name="strNum">A number string.</param>
		/// <returns>A string value.</returns>
		protected override string GetHundreds(string strNum)
		{
			string strHundreds = strNum.Substring(0, 1);

			switch (strHundreds)
			{
				case "0":
					// A leading 0 still returns the translated ZERO text plus the separator, not
					// an empty string.
					return Translator.GetString("ZERO") + GetSeparator();

				case "1":
					return "сто" + GetSeparator();

				case "2":
					return "двести" + GetSeparator();

				case "3":
					return "триста" + GetSeparator();

				case "4":
					return "четыреста" + GetSeparator();

				case "7":
				case "8":
					return ConvertDigit(strHundreds) + "сот" + GetSeparator();

				default:
					return ConvertDigit(strHundreds) + "сот" + GetSeparator();
			}
		}

		/// <summary>
		/// Retrieves a large unit.
		/// </summary>
		/// <param name="hundreds">A string value with hundreds.</param>
		/// <param name="hundredsValue">A string value with hundreds.</param>
		/// <param name="place">A place text.</param>
		/// <param name="count">A count of place.</param>
		/// <param name="result">An incoming result string.</param>
		/// <returns>A string value.</returns>
		protected override string GetLargeUnit(string hundreds, string hundredsValue, IList<string> place, int count, string result)
		{
			// Places below 2 keep the base wording. From here on, count indexes place, so place
			// must have more than count entries.
			if (count < 2)
			{
				return base.GetLargeUnit(hundreds, hundredsValue, place, count, result);
			}

			// hundredsValue must parse as an int, or FormatException is thrown.
			int dividend = int.Parse(hundredsValue);
			string newPlace = place[count];

			if (count == 2)
			{
				// A value of exactly 1 returns the bare place word with no hundreds text.
				if (int.Parse(hundredsValue) == 1)
				{
					return newPlace + GetSeparator() + result;
				}

				newPlace = dividend == 1 ? newPlace : newPlace.Substring(0, newPlace.Length - 1) + "и";

				// Values ending in 1 or 2 get a prefix before the place word, except 11 and 12,
				// which get none.
				if (dividend % 10 == 1)
				{
					return hundreds + (dividend == 11 ? string.Empty : "од") + (dividend % 100 == 11 ? newPlace.Substring(0, newPlace.Length - 1) : place[count]) + GetSeparator() + result;
				}
				else if (dividend % 10 == 2)
				{
					return hundreds + (dividend == 12 ? string.Empty : "од") + (dividend % 100 == 12 ? newPlace.Substring(0, newPlace.Length - 1) : newPlace) + GetSeparator() + result;
				}
				else if (dividend % 10 > 1 && dividend % 10 < 5 && dividend % 100 / 10 != 1)
				{
					return hundreds + newPlace + GetSeparator() + result;
				}

				// The remaining endings, 0 and 5 to 9, and the teens 13 and 14, drop the "и" just added. The net result is
				// the place word minus its last letter.
				return hundreds + newPlace.Substring(0, newPlace.Length - 1) + GetSeparator() + result;
			}

			// Above place 2, a last digit of 1 uses the bare word, 2 to 4 add "а", and every other value,
			// including 0 and the teens, adds "ов".
			if (dividend % 10 == 1 && dividend % 100 != 11)
			{
				return hundreds + newPlace + GetSeparator() + result;
			}

			if (dividend % 10 > 1 && dividend % 10 < 5 && dividend % 100 / 10 != 1)
			{
				return hundreds + newPlace + "а" + GetSeparator() + result;
			}

			return hundreds + newPlace + "ов" + GetSeparator() + result;
		}
	}
}

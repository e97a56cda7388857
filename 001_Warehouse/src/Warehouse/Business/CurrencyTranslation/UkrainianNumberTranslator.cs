using System.Collections.Generic;

namespace Warehouse.Business.CurrencyTranslation
{
	/// <summary>
	/// Translates amounts to words in Ukrainian language.
	/// </summary>
	public class UkrainianNumberTranslator : NumberTranslator
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UkrainianNumberTranslator"/> class.
		/// </summary>
		public UkrainianNumberTranslator()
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
					return Translator.GetString("ZERO") + GetSeparator();

				case "1":
					return "сто" + GetSeparator();

				case "7":
				case "8":
					return ConvertDigit(strHundreds) + "сот" + GetSeparator();

				default:
					string strTemp = ConvertDigit(strHundreds);

					// A stem ending in "а" loses that letter before "сот" is appended.
					if (strTemp.EndsWith("а"))
					{
						strTemp = strTemp.Substring(0, strTemp.Length - 1);
					}

					return strTemp + "сот" + GetSeparator();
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
			if (count < 2)
			{
				return base.GetLargeUnit(hundreds, hundredsValue, place, count, result);
			}

			// hundredsValue must parse as an int, or FormatException is thrown.
			int dividend = int.Parse(hundredsValue);
			string newPlace = place[count];

			if (count == 2)
			{
				if (int.Parse(hundredsValue) == 1)
				{
					return newPlace + GetSeparator() + result;
				}

				// Unless the value is exactly 1, the place word's last letter is replaced by "и".
				newPlace = dividend == 1 ? newPlace : newPlace.Substring(0, newPlace.Length - 1) + "и";

				if (dividend % 10 == 1)
				{
					// Values ending in 1 or 2 take different prefixes, except 11 and 12, which
					// take none.
					return hundreds + (dividend == 11 ? string.Empty : "од") + newPlace + GetSeparator() + result;
				}
				else if (dividend % 10 == 2)
				{
					return hundreds + (dividend == 12 ? string.Empty : "дв") + newPlace + GetSeparator() + result;
				}
				else if (dividend % 10 > 1 && dividend % 10 < 5)
				{
					return hundreds + newPlace + GetSeparator() + result;
				}

				// Endings 0 and 5 to 9 drop the added "и", so the place word loses its last
				// letter.
				return hundreds + newPlace.Substring(0, newPlace.Length - 1) + GetSeparator() + result;
			}

			if (dividend == 1)
			{
				return hundreds + newPlace + GetSeparator() + result;
			}

			// Above place 2, 2 to 4 add "и", and every other value, including 0, adds "ов".
			if (dividend > 0 && dividend < 5)
			{
				return hundreds + newPlace + "и" + GetSeparator() + result;
			}

			return hundreds + newPlace + "ов" + GetSeparator() + result;
		}
	}
}

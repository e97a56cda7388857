using System;
using System.Collections.Generic;
using System.Globalization;

namespace Warehouse.Business.CurrencyTranslation
{
    /// <summary>
    /// Writes a whole number in words, e.g. 1234 as "ONE THOUSAND TWO HUNDRED THIRTY-FOUR". The
    /// words come from the translation (keys "ONE" … "NINETEEN", "TWENTY" … "NINETY", "HUNDRED",
    /// "THOUSAND", "MILLION", "BILLION", "TRILLION", "ZERO", "AND"); the language classes change how
    /// the parts are put together.
    /// </summary>
    public abstract class NumberTranslator
    {
        private static readonly string[] digitKeys = { "", "ONE", "TWO", "THREE", "FOUR", "FIVE", "SIX", "SEVEN", "EIGHT", "NINE" };

        private static readonly string[] teenKeys = { "TEN", "ELEVEN", "TWELVE", "THIRTEEN", "FOURTEEN", "FIFTEEN", "SIXTEEN", "SEVENTEEN", "EIGHTEEN", "NINETEEN" };

        private static readonly string[] tensKeys = { "", "", "TWENTY", "THIRTY", "FORTY", "FIFTY", "SIXTY", "SEVENTY", "EIGHTY", "NINETY" };

        protected NumberTranslator()
        {
        }

        /// <summary>
        /// The number in words; a negative number gets no sign word, only its size is written.
        /// </summary>
        public string Translate(long number)
        {
            string digits = Math.Abs(number).ToString(CultureInfo.InvariantCulture);
            if (number == 0)
                return Translator.GetString("ZERO");

            return Translate(digits);
        }

        /// <summary>
        /// The whole part of an amount in words.
        /// </summary>
        public string Translate(double amount)
        {
            return Translate((long)Math.Truncate(Math.Abs(amount)));
        }

        /// <summary>
        /// A string of digits in words, taken three digits at a time from the right.
        /// </summary>
        public virtual string Translate(string number)
        {
            IList<string> place = GetPlaces();
            string result = string.Empty;
            int count = 1;

            number = number.TrimStart('0');
            while (number.Length > 0 && count < place.Count)
            {
                string part = number.Length > 3 ? number.Substring(number.Length - 3) : number;
                result = TranslatePart(part, place, count, result);
                number = number.Length > 3 ? number.Substring(0, number.Length - 3) : string.Empty;
                count++;
            }

            return result.Trim();
        }

        /// <summary>
        /// The names of the groups of three digits: index 1 is the units, 2 the thousands, 3 the
        /// millions and so on.
        /// </summary>
        protected virtual IList<string> GetPlaces()
        {
            return new[]
            {
                string.Empty,
                string.Empty,
                Translator.GetString ( "THOUSAND" ),
                Translator.GetString ( "MILLION" ),
                Translator.GetString ( "BILLION" ),
                Translator.GetString ( "TRILLION" )
            };
        }

        /// <summary>
        /// Puts the words of one group of up to three digits in front of result.
        /// </summary>
        /// <param name="number">Up to three digits.</param>
        /// <param name="place">The group names (see GetPlaces).</param>
        /// <param name="count">The group's index in place.</param>
        /// <param name="result">The words of the lower groups.</param>
        protected virtual string TranslatePart(string number, IList<string> place, int count, string result)
        {
            string digits = number.PadLeft(3, '0');
            if (digits == "000")
                return result;

            string hundreds = ConvertHundreds(digits, count);
            return GetLargeUnit(hundreds, digits, place, count, result);
        }

        /// <summary>
        /// The words of a group followed by its group name, in front of result.
        /// </summary>
        protected virtual string GetLargeUnit(string hundreds, string hundredsValue, IList<string> place, int count, string result)
        {
            string placeName = count < place.Count ? place[count] : string.Empty;
            if (string.IsNullOrEmpty(placeName))
                return hundreds + result;

            return hundreds + placeName + GetSeparator() + result;
        }

        /// <summary>
        /// Three digits in words: the hundreds, then the tens and ones.
        /// </summary>
        protected virtual string ConvertHundreds(string digits, int count)
        {
            string result = string.Empty;

            if (digits[0] != '0')
                result = GetHundreds(digits);

            if (digits[1] != '0')
                result += ConvertTens(digits.Substring(1)) + GetSeparator();
            else if (digits[2] != '0')
            {
                result += ConvertDigit(digits.Substring(2));
                if (digits[2] == '1' && count == 1)
                    result += GetOne();
                result += GetSeparator();
            }

            return result;
        }

        /// <summary>
        /// The hundreds of three digits (the first digit) in words, e.g. "TWO HUNDRED ".
        /// </summary>
        protected virtual string GetHundreds(string strNum)
        {
            string digit = strNum.Substring(0, 1);
            if (digit == "0")
                return string.Empty;

            return ConvertDigit(digit) + GetSeparator() + Translator.GetString("HUNDRED") + GetSeparator();
        }

        /// <summary>
        /// Two digits in words.
        /// </summary>
        protected virtual string ConvertTens(string strTens)
        {
            int value = int.Parse(strTens, CultureInfo.InvariantCulture);
            if (value < 10)
                return ConvertDigit((value % 10).ToString(CultureInfo.InvariantCulture));

            if (value < 20)
                return Translator.GetString(teenKeys[value - 10]);

            string tens = Translator.GetString(tensKeys[value / 10]);
            return GetTensAndOnes(strTens, tens);
        }

        /// <summary>
        /// The tens word joined with the ones word, e.g. "TWENTY-ONE".
        /// </summary>
        protected virtual string GetTensAndOnes(string strTens, string tens)
        {
            string ones = ConvertDigit(strTens.Substring(strTens.Length - 1));
            if (string.IsNullOrEmpty(ones))
                return tens;

            return tens + GetTensSeparator() + ones;
        }

        /// <summary>
        /// One digit in words; "0" gives an empty string.
        /// </summary>
        protected string ConvertDigit(string digit)
        {
            if (string.IsNullOrEmpty(digit) || digit.Length != 1 || !char.IsDigit(digit[0]))
                return string.Empty;

            return Translator.GetString(digitKeys[digit[0] - '0']);
        }

        /// <summary>
        /// Text added after a final "one" (German "eins").
        /// </summary>
        protected virtual string GetOne()
        {
            return string.Empty;
        }

        /// <summary>
        /// Text between the words.
        /// </summary>
        protected virtual string GetSeparator()
        {
            return " ";
        }

        /// <summary>
        /// Text between the tens and the ones.
        /// </summary>
        protected virtual string GetTensSeparator()
        {
            return " ";
        }
    }
}

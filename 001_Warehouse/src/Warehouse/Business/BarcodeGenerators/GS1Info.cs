/*
 * Parses a GS1 element string, a run of two-character codes each followed by its value, into a
 * GTIN, lot, serial and production and expiration dates. TryParse walks the string with a single
 * index, and each code decides how far that index moves. Fixed-length values advance by a known
 * width. Variable-length values run up to the group separator, which is consumed. Codes whose
 * values are not kept are skipped the same way. A date that fails to parse makes the method return
 * false at once.
 */
using System;
using System.Linq;
using System.Text;

namespace Warehouse.Business.BarcodeGenerators
{
    public class GS1Info
    {
        public const string ID_PREFIX = "01";
        public const string LOT_PREFIX = "10";
        public const string PRODUCTION_DATE_PREFIX = "11";
        public const string EXPIRATION_DATE_PREFIX = "17";
        public const string SERIAL_PREFIX = "21";

        public const int ID_LEN = 14;
        public const int SERIAL_LEN = 14;
        public const int DATE_LEN = 6;

        /// <summary>
        /// Character 29 is the ASCII group separator that ends a variable-length value.
        /// </summary>
        public const char SEPARATOR = (char)29;
        public const int SEPARATOR_GDK_KEY_VALUE = 65477;

        public string GTIN { get; set; }

        public string Lot { get; set; }

        public string Serial { get; set; }

        public DateTime? ProductionDate { get; set; }

        public DateTime? ExpirationDate { get; set; }

        public static bool TryParse(string data, out GS1Info gs1Info)
        {
            gs1Info = new GS1Info();
            int i = 0;
            // Stopping one short of the end keeps Substring(i, 2) within the string, so a single
            // trailing character is ignored.
            while(i < data.Length - 1)
            {
                // Separators and whitespace between fields are skipped one character at a time.
                if(data[i] == (char)0x1D || char.IsWhiteSpace(data[i]))
                {
                    i++;
                    continue;
                }

                var code = data.Substring(i, 2);
                i += 2;

                if( code == ID_PREFIX)
                {
                    // The GTIN is stored only when all 14 characters are present, but the index
                    // advances either way, so a short value ends the loop.
                    if (i + ID_LEN <= data.Length)
                    {
                        gs1Info.GTIN = data.Substring(i, ID_LEN);
                    }
                    i += ID_LEN;
                }
                else if (code == SERIAL_PREFIX)
                {//Serial
                    var sb = new StringBuilder();
                    // The serial runs to the next separator or to the end of the string, and the
                    // separator is consumed so the next code starts right after it.
                    for (; i < data.Length; i++)
                    {
                        if (data[i] == SEPARATOR)
                        {
                            i++;
                            break;
                        }
                        sb.Append(data[i]);
                    }
                    gs1Info.Serial = sb.ToString();
                }
                else if(code == EXPIRATION_DATE_PREFIX || code == PRODUCTION_DATE_PREFIX)
                {
                    if (i + DATE_LEN <= data.Length)
                    {
                        var format = "yyMMdd";
                        var dt = data.Substring(i, DATE_LEN);
                        bool useLastDayOfMonth = false;

                        // A day of "00" means the month with no specific day, read as its last
                        // day; for example "240200" becomes "240201" (1 Feb 2024), and adding one
                        // month then subtracting one day gives 29 Feb 2024.
                        if (dt.EndsWith("00"))
                        {
                            useLastDayOfMonth = true;
                            dt = dt.Substring(0, 4) + "01";
                        }

                        if (DateTime.TryParseExact(dt, format, null, System.Globalization.DateTimeStyles.AssumeLocal, out var date))
                        {
                            if (useLastDayOfMonth)
                            {
                                date = date.AddMonths(1).AddDays(-1);
                            }

                            if (code == PRODUCTION_DATE_PREFIX)
                            {
                                gs1Info.ProductionDate = date;
                            }
                            else
                            {
                                gs1Info.ExpirationDate = date;
                            }
                        }
                        else
                        {//ошибка парсинга даты - выходим из функции и возвращаем false
                            // The out object keeps any fields set so far, even though the result
                            // is false.
                            return false;
                        }
                    }

                    i+= DATE_LEN;

                }
                else if (code == LOT_PREFIX)
                {
                    // Lot is read like the serial, ending at a separator or at the end of the
                    // string.
                    var sb = new StringBuilder();
                    for(; i < data.Length; i++)
                    {
                        if(data[i] == SEPARATOR)
                        {
                            i++;
                            break;
                        }
                        else
                        {
                            sb.Append(data[i]);
                        }
                    }

                    gs1Info.Lot = sb.ToString();
                }
                else if(code == "00")
                {//SSCC
                    // Codes whose values are not kept are skipped by fixed widths: 18 for "00", 14
                    // for "02" and "41", 6 for dates, 2 for "20" and 8 for "31" to "36".
                    i += 18;
                }
                else if(code == "02")
                {//GTIN вложенных единиц
                    i += ID_LEN;
                }
                else if(code == "16" || code == "12" || code == "15" || code == "13")
                {//пропускаем, даты не нужны
                    i += DATE_LEN;
                }
                else if (code == "20")
                {
                    i += 2;
                }
                else if (code == "31" || code == "32" || code == "33" || code == "34" || code == "35" || code == "36")
                {
                    i += 8;
                }
                else if (code == "41")
                {
                    i += 14;
                }
                else
                {
                    // Any other code is treated as variable-length and skipped through the next
                    // separator, or to the end of the string.
                    while (i < data.Length)
                    {
                        if (data[i] == SEPARATOR)
                        {
                            i++;
                            break;
                        }
                        else
                        {
                            i++;
                        }
                    }
                }
            }

            // Apart from a date error, success depends only on whether a GTIN was found.
            return gs1Info.GTIN != null;
        }
    }
}

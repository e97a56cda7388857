/*
 * Static helpers for byte and text conversion: hex dumps of byte arrays, two hex parsers, a
 * pattern-based serial formatter, byte-range comparison, byte-order reversal and copying a byte
 * array into a struct. One hex parser is strict and needs an even length; the other is lenient and
 * accepts quoted literals. The methods share no state.
 */
using Java.Interop;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Warehouse.Payments.Processors.Sybedor
{
    public class Utils
    {

        /// <summary>
        /// A null array gives an empty string; the other overloads do not check for null.
        /// </summary>
        public static string HexToString(byte[] data)
        {
            if (data == null)
                return "";
            return Utils.HexToString(data, 0, data.Length);
        }

        public static string HexToString(byte[] data, int offset, int length)
        {
            return Utils.HexToString(data, offset, length, (string)null);
        }

        /// <summary>
        /// Each byte becomes two uppercase hex characters, high nibble first, and the delimiter
        /// goes only between bytes, so {0x1F, 0xA0} with ":" gives "1F:A0".
        /// </summary>
        public static string HexToString(byte[] data, int offset, int length, string delimiter)
        {
            string str = "0123456789ABCDEF";
            StringBuilder stringBuilder = new StringBuilder();
            for (int index = 0; index < length; ++index)
            {
                stringBuilder.Append(str[(int)data[offset + index] >> 4 & 15]);
                stringBuilder.Append(str[(int)data[offset + index] & 15]);
                if (index < length - 1 && !string.IsNullOrEmpty(delimiter))
                    stringBuilder.Append(delimiter);
            }
            return stringBuilder.ToString();
        }
        /// <summary>
        /// Strips ':' and spaces and lowercases before pairing characters, so "1F:A0" gives {0x1F,
        /// 0xA0}; an odd number of remaining characters throws.
        /// </summary>
        public static byte[] StringToHex(string str)
        {
            str = str.Replace(":", "");
            str = str.Replace(" ", "").ToLower();
            if ((str.Length & 1) > 0)
                throw new Exception("Invalid data");
            byte[] numArray = new byte[str.Length / 2];
            for (int index = 0; index < numArray.Length; ++index)
            {
                char ch = str[index * 2];
                // Characters from 'a' upward map to 10 and above; any other character is taken as
                // a digit by subtracting '0'.
                if ((int)ch >= 97)
                    numArray[index] = (byte)(((int)ch - 97 + 10) << 4);
                else
                    numArray[index] = (byte)(((int)ch - 48) << 4);
                ch = str[index * 2 + 1];
                if ((int)ch >= 97)
                    numArray[index] |= (byte)((int)ch - 97 + 10);
                else
                    numArray[index] |= (byte)((int)ch - 48);
            }
            return numArray;
        }
        /// <summary>
        /// Reads hex digit pairs in either case and skips every other character outside quotes. A
        /// double quote toggles a mode in which each character is added as its low 8 bits, and ';'
        /// outside quotes ends the input. Example: 41 "BC" 0d gives {0x41, 0x42, 0x43, 0x0D}.
        /// </summary>
        public static byte[] StringToHexMom(string str)
        {
            System.Collections.Generic.List<byte> byteList = new System.Collections.Generic.List<byte>();
            byte num1 = 0;
            int num2 = 0;
            bool flag = false;
            for (int index = 0; index < str.Length; ++index)
            {
                char ch = str[index];
                if ((int)ch == 34)
                    flag ^= true;
                else if (flag)
                {
                    byteList.Add((byte)ch);
                }
                else
                {
                    if ((int)ch == 59)
                        break;
                    if ((int)ch >= 97 && (int)ch <= 102 || (int)ch >= 65 && (int)ch <= 70 || (int)ch >= 48 && (int)ch <= 57)
                    {
                        num1 <<= 4;
                        if ((int)ch >= 97 && (int)ch <= 102)
                            num1 |= (byte)((uint)ch - 97U + 10U);
                        if ((int)ch >= 65 && (int)ch <= 70)
                            num1 |= (byte)((uint)ch - 65U + 10U);
                        if ((int)ch >= 48 && (int)ch <= 57)
                            num1 |= (byte)((uint)ch - 48U);
                        // The pending nibble and its count survive a quoted section, and an
                        // unpaired last digit is dropped.
                        ++num2;
                        if (num2 >= 2)
                        {
                            byteList.Add(num1);
                            num1 = 0;
                            num2 = 0;
                        }
                    }
                }
            }
            return byteList.ToArray();
        }
        /// <summary>
        /// Splits the format on '-' and rebuilds it without those dashes. YY is the two-digit year,
        /// YYYY the four-digit year and MM the two-digit month. A token starting and ending with X
        /// holds the serial, and any other token is copied as is. Any exception, such as from a
        /// null format, returns null.
        /// </summary>
        public static string GenerateSerial(string format, int serial, int year, int month, bool dashes)
        {
            string str1;
            try
            {
                string[] strArray = format.Split('-');
                if (strArray.Length == 0)
                    return (string)null;
                StringBuilder stringBuilder = new StringBuilder();
                foreach (string str2 in strArray)
                {
                    if (str2.Equals("YY"))
                    {
                        stringBuilder.Append((year % 100).ToString("D2"));
                    }
                    else
                    {
                        if (str2.Equals("YYYY"))
                            stringBuilder.Append(year.ToString("D4"));
                        else if (str2.Equals("MM"))
                            stringBuilder.Append(month.ToString("D2"));
                        else if (str2.StartsWith("X") && str2.EndsWith("X"))
                        {
                            if (dashes)
                                stringBuilder.Append('-');
                            // The serial fills the token's width, zero-padded or cut to its
                            // rightmost digits: XXXX with 42 gives 0042, and with 123456 gives
                            // 3456. With format YY-MM-XXXX, year 5, month 11 and serial 42, the
                            // result is 05110042, or 0511-0042- when dashes is true.
                            string str3 = serial.ToString();
                            if (str3.Length > str2.Length)
                                str3 = str3.Substring(str3.Length - str2.Length);
                            for (int index = 0; index < str2.Length - str3.Length; ++index)
                                stringBuilder.Append('0');
                            stringBuilder.Append(str3);
                            if (dashes)
                                stringBuilder.Append('-');
                        }
                        else
                            stringBuilder.Append(str2);
                    }
                }
                return stringBuilder.ToString();
            }
            catch
            {
                str1 = null;
            }
            return str1;
        }
        public static bool ArraysEqual(byte[] ar1, int ar1offset, byte[] ar2, int ar2offset, int length)
        {
            // Two null arrays are equal whatever the offsets; one null array, or a range past
            // either array's end, gives false.
            if (ar1 == null && ar2 == null)
                return true;
            if (ar1 == null && ar2 != null || ar1 != null && ar2 == null || (ar1.Length < ar1offset + length || ar2.Length < ar2offset + length))
                return false;
            for (int index = 0; index < length; ++index)
            {
                if ((int)ar1[ar1offset + index] != (int)ar2[ar2offset + index])
                    return false;
            }
            return true;
        }

        public static bool ArraysEqual(byte[] ar1, byte[] ar2)
        {
            if (ar1 == null && ar2 == null)
                return true;
            // Arrays of different length are unequal before any byte is compared.
            if (ar1 == null && ar2 != null || ar1 != null && ar2 == null || ar1.Length != ar2.Length)
                return false;
            for (int index = 0; index < ar1.Length; ++index)
            {
                if ((int)ar1[index] != (int)ar2[index])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns a new reversed copy, so {1, 2, 3} becomes {3, 2, 1}, and the input is left as
        /// is.
        /// </summary>
        public static byte[] Swap(byte[] data)
        {
            byte[] numArray = new byte[data.Length];
            for (int index = 0; index < data.Length; ++index)
                numArray[index] = data[data.Length - index - 1];
            return numArray;
        }

        public static T ByteArrayToStructure<T>(byte[] bytes) where T : struct
        {
            // The array is pinned so its address stays fixed while PtrToStructure copies from it,
            // and the pin is released in finally; bytes must hold at least the marshaled size of
            // T.
            GCHandle gcHandle = GCHandle.Alloc((object)bytes, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(gcHandle.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                gcHandle.Free();
            }
        }

    }

}

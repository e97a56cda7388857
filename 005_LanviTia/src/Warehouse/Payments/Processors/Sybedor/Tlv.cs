/*
 * Holds one BER-style tag-length-value element, with the tag packed into an integer, and converts
 * it to and from bytes, hex text, BCD and XML. DecodeTags walks a raw byte buffer into a flat
 * array of Tlv objects. The Find methods pick elements out of such an array by tag, and EncodeTag
 * and EncodeTags turn elements back into bytes. Factory methods such as TlvWithInt and TlvWithBcd
 * build value bytes for sending, while the properties read a received value as an integer, ASCII,
 * hex or a given code page. DecodeTagsFromXml produces encoded bytes directly from an XML
 * description, nesting child elements as constructed values.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Xml;

namespace Warehouse.Payments.Processors.Sybedor
{
    public class Tlv
    {
        /// <summary>
        /// The tag's wire bytes packed big-endian with leading zero bytes dropped, so 9F 21 is
        /// stored as 0x9F21; decoding keeps at most four bytes.
        /// </summary>
        private ulong tag;
        /// <summary>
        /// Value bytes; may be null when built by TlvWithData with null or by the parameterless
        /// constructor, and HexStringValue and EncodeTag treat null as empty.
        /// </summary>
        private byte[] data;

        public ulong Tag
        {
            get { return tag; }
        }

        public byte[] Bytes
        {
            get { return data; }
        }

        public ulong IntValue
        {
            // Reads the value as an unsigned big-endian number, so bytes 01 2C give 0x012C = 300.
            // With more than eight bytes the earliest ones are shifted out, and an empty value
            // gives 0.
            get
            {
                ulong result = 0;
                foreach (var b in data)
                {
                    result <<= 8;
                    result |= b;
                }
                return result;
            }
        }

        public string StringValue
        {
            // Maps each byte through ASCII, so bytes above 0x7F come back as a replacement
            // character rather than their original text.
            get { return Encoding.ASCII.GetString(data); }
        }

        public bool IsConstructed
        {
            // Tests the constructed bit 0x20 of the highest non-zero byte, which is the first tag
            // byte on the wire; for 0xE012 that byte is 0xE0 and the result is true, while 0x9F21
            // gives false.
            get
            {
                if ((tag & 0xFF000000) != 0)
                    return (tag & 0x20000000) != 0;
                if ((tag & 0x00FF0000) != 0)
                    return (tag & 0x200000) != 0;
                if ((tag & 0x0000FF00) != 0)
                    return (tag & 0x2000) != 0;
                return (tag & 0x20) != 0;
            }
        }

        public string HexStringValue
        {
            get { return DecodeHexString(data); }
        }

        public Tlv()
        {
        }

        public Tlv(ulong tag, byte[] data)
        {
            this.tag = tag;
            this.data = data;
        }

        /// <summary>
        /// Decodes the value with the given Windows code page number, as Transaction does with 1251
        /// for merchant text.
        /// </summary>
        public string StringValueWithEncoding(int encoding)
        {
            return System.Text.Encoding.GetEncoding(encoding).GetString(data);
        }

        /// <summary>
        /// Produces two uppercase hex digits per byte, high nibble first, so 0A FF becomes "0AFF";
        /// null gives an empty string.
        /// </summary>
        string DecodeHexString(byte[] value)
        {
            if (value == null) return "";

            string convTable = "0123456789ABCDEF";
            var ret = new System.Text.StringBuilder();

            foreach (byte b in value)
            {
                ret.Append(convTable[(b & 0xff) >> 4]);
                ret.Append(convTable[b & 0x0f]);
            }
            return ret.ToString();
        }

        public override string ToString()
        {
            // These tags are shown as ASCII text and every other tag as hex digits, for example
            // "9F21: 123456".
            if (tag == 0xd1 || tag == 0xd2 || tag == 0xd3 || tag == 0xd4 || tag == 0x56 || tag == 0xDF812A || tag == 0xDF812B)
                return String.Format("{0:X}: {1}", tag, Encoding.ASCII.GetString(data));
            return String.Format("{0:X}: {1}", tag, DecodeHexString(data));
        }

        /// <summary>
        /// Copies the array so later changes by the caller do not reach the element; null data
        /// stays null.
        /// </summary>
        public static Tlv TlvWithData(UInt32 tag, byte[] data)
        {
            var ret = new Tlv { tag = tag };
            if (data != null)
                ret.data = (byte[])data.Clone();
            return ret;
        }

        /// <summary>
        /// Accepts hex digits in either case and treats any other character as a separator that
        /// also discards a pending half byte, so "12 3 45" gives 12 45, and a trailing odd digit is
        /// dropped.
        /// </summary>
        public static byte[] StringToHex(string str)
        {
            str = str.Trim().ToLower();

            var result = new List<byte>();
            int numDigits = 0;
            byte c = 0;
            for(int i = 0; i < str.Length; i++)
            {
                // Shifting first moves the previous nibble into the high half; after a reset or a
                // completed byte c is zero, so the shift does not affect the first digit.
                c <<= 4;
                char ch = str[i];
                if(ch < '0' || (ch > '9' && ch < 'a') || ch > 'f')
                {
                    c = 0;
                    numDigits = 0;
                    continue;
                }

                if (ch >= '0' && ch <= '9')
                    c |= (byte)(ch - '0');
                else
                    c |= (byte)(ch - 'a' + 10);

                numDigits++;
                if(numDigits == 2)
                {
                    result.Add(c);
                    c = 0;
                    numDigits = 0;
                }
            }
            return result.ToArray();
        }

        public static Tlv TlvWithHexString(UInt32 tag, string value)
        {
            var data = StringToHex(value);
            return Tlv.TlvWithData(tag, data);
        }

        public static Tlv TlvWithString(UInt32 tag, string value)
        {
            return TlvWithData(tag, Encoding.ASCII.GetBytes(value));
        }

        /// <summary>
        /// Writes the low nBytes bytes of value big-endian, so 0x1234 with nBytes 3 gives 00 12 34;
        /// higher bytes are dropped.
        /// </summary>
        public static Tlv TlvWithInt(UInt32 tag, UInt64 value, int nBytes)
        {
            var data = new byte[nBytes];
            for (int i = 0; i < nBytes; i++)
            {
                data[nBytes - i - 1] = (byte)value;
                value >>= 8;
            }

            return TlvWithData(tag, data);
        }

        public static Tlv TlvWithInt(UInt32 tag, int value, int nBytes)
        {
            // A negative int sign-extends in the cast, so -1 with nBytes 2 gives FF FF.
            return TlvWithInt(tag, (UInt64)value, nBytes);
        }

        /// <summary>
        /// Packs two decimal digits per byte, with the least significant digits in the last byte
        /// and the higher digit in the high nibble, so 1234 with nBytes 3 gives 00 12 34. Digits
        /// beyond 2 * nBytes are dropped.
        /// </summary>
        static byte[] EncodeToBcd(UInt64 value, int nBytes)
        {
            var data = new byte[nBytes];
            for (int i = 0; i < nBytes; i++)
            {
                data[nBytes - i - 1] = (byte)(value % 10);
                value /= 10;

                data[nBytes - i - 1] |= (byte)((value % 10) << 4);
                value /= 10;
            }
            return data;
        }

        public static Tlv TlvWithBcd(UInt32 tag, string value, int nBytes)
        {
            // A null or empty string gives an element with null data, which EncodeTag writes with
            // length zero; any other text must parse as an unsigned integer, or UInt64.Parse
            // throws.
            if (String.IsNullOrEmpty(value))
                return TlvWithData(tag, null);
            return Tlv.TlvWithData(tag, EncodeToBcd(UInt64.Parse(value), nBytes));
        }

        public static Tlv TlvWithBcd(UInt32 tag, UInt64 value, int nBytes)
        {
            return Tlv.TlvWithData(tag, EncodeToBcd(value, nBytes));
        }

        public static Tlv TlvWithBcd(UInt32 tag, int value, int nBytes)
        {
            return Tlv.TlvWithData(tag, EncodeToBcd((UInt64)value, nBytes));
        }
           
        /// <summary>
        /// Returns null rather than an empty array when nothing matches, and FindFirstTag and
        /// FindLastTag rely on this to return null; matches keep their order in tags.
        /// </summary>
        public static Tlv[] FindTag(UInt32 tag, Tlv[] tags)
        {
            var result = new List<Tlv>();
            foreach (var t in tags)
                if (t.tag == tag)
                    result.Add(t);
            if (result.Count <= 0)
                return null;
            return result.ToArray();
        }

        public static Tlv FindFirstTag(UInt32 tag, Tlv[] tags)
        {
            var tlvs = FindTag(tag, tags);
            return tlvs != null ? tlvs[0] : null;
        }

        public static Tlv FindLastTag(UInt32 tag, Tlv[] tags)
        {
            var tlvs = FindTag(tag, tags);
            return tlvs != null ? tlvs[tlvs.Length-1] : null;
        }

        public static Tlv[] DecodeTags(byte[] data)
        {
            // Unlike the three-argument overload, a null or empty buffer here gives an empty
            // array, not null.
            if (data == null || data.Length == 0)
                return new Tlv[0];

            return DecodeTags(data, 0, data.Length);
        }

        /// <summary>
        /// Returns null if the data is malformed or runs past the end of the array, or if any value
        /// is longer than 4096 bytes, because any exception is caught. The loop stops at
        /// offset plus length.
        /// </summary>
        public static Tlv[] DecodeTags(byte[] data, int offset, int length)
        {
            if (data == null || data.Length == 0)
                return null;

            try
            {
                var result = new List<Tlv>();
                var size = 0;
                // Parse TLV
                int idx = offset;
                // The bound only decides where a new element may start; an element begun before it
                // is read in full.
                while (idx < offset + length)
                {
                    // Get tag
                    byte tlvTag = data[idx++];
                    // Zero bytes between elements are skipped as padding.
                    if (tlvTag == 0)
                        continue;

                    var tag = new Tlv { tag = tlvTag };
                    // A first byte with all five low bits set, or 0xCF, starts a multi-byte tag.
                    // Each following byte with its high bit set adds one more byte, up to four in
                    // all, except that no third byte is read after 0xDFDC. Bytes 9F 21 03 12 34 56
                    // decode as tag 0x9F21 (0x21 has no high bit), length 3, value 12 34 56.
                    if ((tag.tag & 0x1F) == 0x1F || tag.tag == 0xCF)
                    {
                        tag.tag <<= 8;
                        tag.tag |= (byte)data[idx++];

                        if (tag.tag != 0xDFDC && (data[idx - 1] & 0x80) > 0)
                        {
                            tag.tag <<= 8;
                            tag.tag |= (byte)data[idx++];

                            if ((data[idx - 1] & 0x80) > 0)
                            {
                                tag.tag <<= 8;
                                tag.tag |= (byte)data[idx++];
                            }
                        }
                    }
                    else if (tag.tag == 0xE0 && data[idx] == 0x30)
                    {
                        tag.tag = 0xE3;
                        idx++;
                    }
                    // Get length
                    size = 0;
                    // With the high bit set, the low seven bits count the length bytes that
                    // follow, big-endian, so 82 01 2C means 300; otherwise the byte is the length
                    // itself, 0 to 127.
                    if ((data[idx] & 0x80) != 0)
                    {
                        var lenBytes = (int)(data[idx++] & 0x7F);
                        for (var i = 0; i < lenBytes; i++)
                        {
                            size <<= 8;
                            size |= (byte)data[idx];
                            idx++;
                        }
                    }
                    else
                    {
                        size = data[idx++] & 0x7F;
                    }

                    // Four length bytes with the top bit set make size negative; the allocation
                    // below then throws, and the catch turns that into null.
                    if (size > 4096)
                        return null;

                    // Get data
                    tag.data = new byte[size];
                    Array.Copy(data, idx, tag.data, 0, size);
                    result.Add(tag);
                    idx += size;
                }

                return result.ToArray();
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Emits the tag as wire bytes: each of bytes four to two whose value is non-zero, then the
        /// lowest byte even when it is zero, so 0x9F21 gives 9F 21 and 0 gives 00. Bits above 32
        /// are ignored.
        /// </summary>
        public static byte[] GetTagBytes(UInt64 tag)
        {
            var ret = new List<byte>();

            if ((tag & 0xFF000000) != 0)
                ret.Add((byte)(tag >> 24));

            if ((tag & 0x00FF0000) != 0)
                ret.Add((byte)(tag >> 16));

            if ((tag & 0x0000FF00) != 0)
                ret.Add((byte)(tag >> 8));

            ret.Add((byte)(tag));

            return ret.ToArray();
        }       

        public static byte[] EncodeTag(Tlv tag)
        {
            var ret = new List<byte>();

            // Tag 0xC8 is written as 0xE012, and the change is made on the passed element itself,
            // so it keeps tag 0xE012 after the call.
            if (tag.tag == 0xC8)
                tag.tag = 0xE012;

            if ((tag.tag & 0xFF000000) != 0)
                ret.Add((byte)(tag.tag >> 24));

            if ((tag.tag & 0x00FF0000) != 0)
                ret.Add((byte)(tag.tag >> 16));

            if ((tag.tag & 0x0000FF00) != 0)
                ret.Add((byte)(tag.tag >> 8));

            ret.Add((byte)(tag.tag));

            // Lengths up to 127 take one byte, and larger ones use 0x82 plus two bytes, so 300
            // becomes 82 01 2C and 200 becomes 82 00 C8. A null value is written as length 0 with
            // no value bytes.
            int size = tag.data != null ? tag.data.Length : 0;
            if (size > 127)
            {
                ret.Add((byte)0x82);
                ret.Add((byte)(size >> 8));
            }

            ret.Add((byte)size);

            if (size > 0)
                ret.AddRange(tag.data);
            return ret.ToArray();
        }

        /// <summary>
        /// Concatenates EncodeTag output in array order and skips null entries; the 0xC8 rewrite in
        /// EncodeTag applies to these elements too.
        /// </summary>
        public static byte[] EncodeTags(Tlv[] tags)
        {
            var ret = new List<byte>();
            foreach (var tag in tags)
            {
                if (tag == null)
                    continue;

                ret.AddRange(EncodeTag(tag));
            }

            return ret.ToArray();
        }

        /// <summary>
        /// Writes only the tag bytes of each element, with no lengths or values, in the same layout
        /// as GetTagBytes; the ulong overload below does the same for bare tag numbers.
        /// </summary>
        public static byte[] MakeTagList(Tlv[] tags)
        {
            var ret = new List<byte>();
            foreach (var tag in tags)
            {
                if ((tag.tag & 0xFF000000) != 0)
                    ret.Add((byte)(tag.tag >> 24));

                if ((tag.tag & 0x00FF0000) != 0)
                    ret.Add((byte)(tag.tag >> 16));

                if ((tag.tag & 0x0000FF00) != 0)
                    ret.Add((byte)(tag.tag >> 8));

                ret.Add((byte)(tag.tag));
            }
            return ret.ToArray();
        }

        public static byte[] MakeTagList(ulong[] tags)
        {
            var ret = new List<byte>();
            foreach (var tag in tags)
            {
                if ((tag & 0xFF000000) != 0)
                    ret.Add((byte)(tag >> 24));

                if ((tag & 0x00FF0000) != 0)
                    ret.Add((byte)(tag >> 16));

                if ((tag & 0x0000FF00) != 0)
                    ret.Add((byte)(tag >> 8));

                ret.Add((byte)(tag));
            }

            return ret.ToArray();
        }

        /// <summary>
        /// An element counts as constructed when any direct child is named "tag", compared ignoring
        /// case.
        /// </summary>
        static bool HasChildren(XmlNode node)
        {
            foreach (XmlNode child in node.ChildNodes)
                if (child.Name.Equals("tag", StringComparison.OrdinalIgnoreCase))
                    return true;
            return false;
        }

        /// <summary>
        /// With child tag elements, encodes each child recursively, joins the results and wraps
        /// them as this element's value; otherwise encodes its own text. The id attribute is parsed
        /// as hex, so id="9F21" gives tag 0x9F21, and a missing id throws.
        /// </summary>
        static byte[] DecodeXmlNode(XmlNode node)
        {
            var ret = new List<byte>();

            if (HasChildren(node))
            {
                var childData = new List<byte>();
                foreach (XmlNode child in node.ChildNodes)
                {
                    if (child.Name.Equals("tag", StringComparison.OrdinalIgnoreCase))
                    {
                        childData.AddRange(DecodeXmlNode(child));
                    }

                }

                var tag = new Tlv { tag = Convert.ToUInt64(node.Attributes["id"].Value, 16), data = childData.ToArray() };
                ret.AddRange(EncodeTag(tag));
            }
            else
            {
                var tag = new Tlv { tag = Convert.ToUInt64(node.Attributes["id"].Value, 16) };

                // Text is read as hex by default and as ASCII when type is "string"; any other
                // type leaves data null, which encodes as length zero.
                string type = "hex";
                if (node.Attributes["type"] != null)
                    type = node.Attributes["type"].Value.ToLower();

                if (type.Equals("hex"))
                    tag.data = StringToHex(node.InnerText);

                if (type.Equals("string"))
                    tag.data = Encoding.ASCII.GetBytes(node.InnerText);

                ret.AddRange(EncodeTag(tag));
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Encodes each child of the root element named tag, in document order, and concatenates
        /// the results; other children are ignored.
        /// </summary>
        public static byte[] DecodeTagsFromXml(string xmlFile)
        {
            var ret = new List<byte>();

            var xmlDoc = new XmlDocument();
            // With no resolver set, loading does not fetch external entities or DTDs.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlFile);
            XmlElement root = xmlDoc.DocumentElement;

            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.Name.Equals("tag", StringComparison.OrdinalIgnoreCase))
                {
                    ret.AddRange(DecodeXmlNode(node));
                }
            }

            return ret.ToArray();
        }
    }
}

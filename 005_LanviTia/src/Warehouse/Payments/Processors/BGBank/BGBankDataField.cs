/*
 * Represents one field of a BGBank message as a tag byte plus a payload of bytes, set and read as
 * ASCII text. A field is either built from a tag and filled with SetData, or parsed out of a
 * received buffer by the buffer constructor, which advances the caller's index so that consecutive
 * fields can be read in a loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Warehouse.Payments.Processors.BGBank
{
    internal class BGBankDataField
    {
        private readonly DataFieldId tag;
        public DataFieldId Tag { get { return tag; } }

        private readonly List<byte> data = new List<byte>();
        public List<byte> Data { get { return data; } }

        public BGBankDataField(DataFieldId tag)
        {
            this.tag = tag;
        }

        /// <summary>
        /// Skips bytes up to the first 28, takes the next byte as the tag and collects the bytes
        /// after it as data until another 28 or a 3; for example, [28,65,49,50,28] read from 0
        /// gives tag 65, data [49,50] and start 4.
        /// </summary>
        public BGBankDataField(List<byte> buffer, ref int start)
        {
            var init = false;
            var recTag = false;

            while (start < buffer.Count)
            {
                var token = buffer[start++];

                if (!init)
                {
                    if (token == 28)
                        init = true;
                    continue;
                }

                if (token == 28)
                {
                    // Steps back so that the next field's parse begins on this 28 instead of
                    // skipping past it.
                    start = start - 1;
                    break;
                }
                if (token == 3)
                {
                    break;
                }
                else if (recTag)
                {
                    data.Add(token);
                    continue;
                }

                tag = (DataFieldId)token;
                recTag = true;
            }
        }

        public BGBankDataField SetData(string value)
        {
            data.Clear();
            data.AddRange(Encoding.ASCII.GetBytes(value));
            return this;
        }

        public string GetStringData()
        {
            return Encoding.ASCII.GetString(data.ToArray());
        }

        public IEnumerable<byte> GetBytes()
        {
            var buffer = new List<byte> { (byte)tag };
            buffer.AddRange(data);
            return buffer;
        }

        public override string ToString()
        {
            var decoded = GetStringData();
            return string.Format("{0}: {1}", tag, decoded.Any(char.IsControl) ? "(HEX): " + BitConverter.ToString(data.ToArray()) : decoded);
        }
    }
}

using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Warehouse.Data
{
    /// <summary>
    /// A dictionary that the XML serializer can write and read: each entry becomes an
    /// &lt;item&gt; with a &lt;key&gt; and a &lt;value&gt;.
    /// </summary>
    [XmlRoot("dictionary")]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        public SerializableDictionary()
        {
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            // IsEmptyElement must be read before Read() moves past the start tag. An empty
            // &lt;dictionary/&gt; has no end tag, so returning here keeps ReadEndElement off the
            // caller's next node.
            bool isEmpty = reader.IsEmptyElement;
            reader.Read();
            if (isEmpty)
                return;

            while (reader.NodeType != XmlNodeType.EndElement)
            {
                // Whitespace, comments and other non-element nodes between items are skipped.
                if (reader.NodeType != XmlNodeType.Element)
                {
                    reader.Read();
                    continue;
                }

                reader.ReadStartElement("item");
                reader.ReadStartElement("key");
                // Each key and value sits inside its own root element within
                // &lt;key&gt;/&lt;value&gt;, as WriteXml produces it.
                TKey key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadStartElement("value");
                TValue value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadEndElement();
                // The indexer is used, so a key repeated in the XML keeps its last value and does
                // not throw.
                this[key] = value;
                // Skips whitespace after an item so the loop test can see the closing tag.
                reader.MoveToContent();
            }

            // Consumes the dictionary's end tag, leaving the reader after this element.
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            foreach (KeyValuePair<TKey, TValue> entry in this)
            {
                writer.WriteStartElement("item");
                writer.WriteStartElement("key");
                keySerializer.Serialize(writer, entry.Key);
                writer.WriteEndElement();
                writer.WriteStartElement("value");
                valueSerializer.Serialize(writer, entry.Value);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
    }
}

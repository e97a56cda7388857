using System.Xml;
using System.Xml.Linq;

namespace WarehouseBusiness.Models
{
    /// <summary>
    /// Conversions between the XmlNode the SOAP proxies use and LINQ to XML.
    /// </summary>
    public static class XmlExtensions
    {
        /// <summary>
        /// The node as an XElement, or null for a null node or one that is not an element.
        /// </summary>
        public static XElement GetXElement(this XmlNode node)
        {
            if (node == null || node.NodeType != XmlNodeType.Element)
                return null;

            return XElement.Parse(node.OuterXml);
        }

        /// <summary>
        /// The element as an XmlNode of a new document.
        /// </summary>
        public static XmlNode GetXmlNode(this XElement element)
        {
            XmlDocument document = new XmlDocument();
            using (XmlReader reader = element.CreateReader())
                document.Load(reader);

            return document.DocumentElement;
        }
    }
}

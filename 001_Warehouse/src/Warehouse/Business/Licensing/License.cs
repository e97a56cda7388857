using System;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Warehouse.Business.Licensing
{
    /// <summary>
    /// The body of a signed licence file, read by XmlSerializer (key version 1) or Json.NET
    /// (version 2) after the signature has been verified.
    /// </summary>
    public class License
    {
        public string Code { get; set; }

        public string Type { get; set; }

        public string ChallengeCode { get; set; }

        public int ChallengeCodeType { get; set; }

        public DateTime? IssuedDate { get; set; }

        public DateTime? ValidFrom { get; set; }

        public DateTime? ValidUntil { get; set; }

        public DateTime? UpdatesUntil { get; set; }

        /// <summary>
        /// The file the licence was read from; not part of the signed body.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public string FileName { get; set; }

        /// <summary>
        /// The signed file contents as read; not part of the signed body.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public byte [] Serialized { get; set; }
    }
}

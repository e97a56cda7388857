namespace Warehouse.Hardware.Obrarix.Tanzania
{
    using System;
    using Newtonsoft.Json;

    /// <summary>
    /// The token the fiscal service's login (a password grant) returns, read from its JSON reply.
    /// The access token is a signed web token (header.payload.signature).
    /// </summary>
    public class AccessToken
    {
        private readonly DateTime receivedAt = DateTime.UtcNow;

        /// <summary>The token itself.</summary>
        [JsonProperty("access_token")]
        public string Token { get; set; }

        /// <summary>The token type sent before the token (e.g. bearer).</summary>
        [JsonProperty("token_type")]
        public string TokenType { get; set; }

        /// <summary>Seconds the token is valid from when it was received.</summary>
        [JsonProperty("expires_in")]
        public long ExpiresIn { get; set; }

        /// <summary>
        /// True once the lifetime has passed; a minute is kept in hand so a token does not run out
        /// during a request.
        /// </summary>
        [JsonIgnore]
        public bool IsExpired
        {
            get { return DateTime.UtcNow >= receivedAt.AddSeconds(ExpiresIn - 60); }
        }

        /// <summary>The payload part of the access token.</summary>
        [JsonIgnore]
        public string Payload
        {
            get { return GetPart(1); }
        }

        /// <summary>The signature part of the access token.</summary>
        [JsonIgnore]
        public string Signature
        {
            get { return GetPart(2); }
        }

        private string GetPart(int index)
        {
            string[] parts = (Token ?? string.Empty).Split('.');
            return parts.Length > index ? parts[index] : string.Empty;
        }
    }
}

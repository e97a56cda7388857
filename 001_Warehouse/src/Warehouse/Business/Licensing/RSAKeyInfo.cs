/*
 * Immutable holder for an RSA key's version, signature length, key size, XML key text and optional
 * expiration date; every field is readonly and set only by the constructor.
 */
using System;

namespace Warehouse.Business.Licensing
{
	public class RSAKeyInfo
	{
		private readonly int version;
		public int Version
		{
			get { return this.version; }
		}

		private readonly int signLength;
		public int SignLength
		{
			get { return this.signLength; }
		}
		
		private readonly int keySize;
		public int KeySize
		{
			get { return keySize; }
		}

		private readonly string xmlKey;
		public string XmlKey
		{
			get { return this.xmlKey; }
		}

		private readonly DateTime? expirationDate;
		public DateTime? ExpirationDate
		{
			get { return this.expirationDate; }
		}

		/// <summary>
		/// Stores the arguments as given without validation; a null expirationDate stays null.
		/// </summary>
		public RSAKeyInfo(int version, int signLen, int keySize, string xmlKey, DateTime? expirationDate)
		{
			this.version = version;
			this.signLength = signLen;
			this.keySize = keySize;
			this.xmlKey = xmlKey;
			this.expirationDate = expirationDate;
		}
	}
}

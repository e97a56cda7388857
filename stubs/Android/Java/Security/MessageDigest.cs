// Stand-in for the Android host (Mono.Android): java.security.MessageDigest over the managed hash
// algorithms (MD5, SHA-1, SHA-256, SHA-384, SHA-512).
using System;
using System.IO;
using System.Security.Cryptography;
using Android.Runtime;

namespace Java.Security;

[Register ("java/security/MessageDigest", DoNotGenerateAcw = true)]
public sealed class MessageDigest : Java.Lang.Object
{
	readonly string algorithm;
	readonly MemoryStream data = new MemoryStream ();

	MessageDigest (string algorithm)
	{
		this.algorithm = algorithm;
	}

	public static MessageDigest GetInstance (string algorithm)
	{
		if (Create (algorithm) == null)
			throw new NoSuchAlgorithmException (algorithm + " MessageDigest not available");
		return new MessageDigest (algorithm);
	}

	static HashAlgorithm? Create (string algorithm)
	{
		switch (algorithm.ToUpperInvariant ()) {
		case "MD5": return MD5.Create ();
		case "SHA-1": case "SHA1": case "SHA": return SHA1.Create ();
		case "SHA-256": return SHA256.Create ();
		case "SHA-384": return SHA384.Create ();
		case "SHA-512": return SHA512.Create ();
		default: return null;
		}
	}

	public string Algorithm => algorithm;

	public void Update (byte[]? input)
	{
		// A null input is ignored here; Java throws NullPointerException.
		if (input != null)
			data.Write (input, 0, input.Length);
	}

	public void Update (byte input) => data.WriteByte (input);

	public void Reset () => data.SetLength (0);

	/// <summary>The hash of everything updated so far; the digest is reset.</summary>
	public byte[] Digest ()
	{
		using var hash = Create (algorithm)!;
		var result = hash.ComputeHash (data.ToArray ());
		Reset ();
		return result;
	}

	public byte[] Digest (byte[] input)
	{
		Update (input);
		return Digest ();
	}
}

public class NoSuchAlgorithmException : Java.Lang.Exception
{
	public NoSuchAlgorithmException (string? message) : base (message)
	{
	}
}

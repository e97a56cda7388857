// Stand-in for the Android host (Mono.Android): android.nfc.NfcAdapter and Tag. This phone has no
// NFC: GetDefaultAdapter gives null unless a device stand-in sets NfcAdapter.StandIn (the hook).
using System;
using Android.Runtime;

namespace Android.Nfc;

[Register ("android/nfc/NfcAdapter", DoNotGenerateAcw = true)]
public sealed class NfcAdapter : Java.Lang.Object
{
	public NfcAdapter ()
	{
	}

	/// <summary>Stand-in: the phone's NFC adapter; null (no NFC) unless a device stand-in sets one.</summary>
	public static NfcAdapter? StandIn { get; set; }

	public static NfcAdapter? GetDefaultAdapter (Android.Content.Context? context) => StandIn;

	[Register ("android/nfc/NfcAdapter$ReaderCallback", DoNotGenerateAcw = true)]
	public interface IReaderCallback : IJavaObject
	{
		void OnTagDiscovered (Tag? tag);
	}
}

[Register ("android/nfc/Tag", DoNotGenerateAcw = true)]
public sealed class Tag : Java.Lang.Object, Android.OS.IParcelable
{
	readonly byte[] id;

	/// <summary>Stand-in: a tag with this id.</summary>
	public Tag (byte[] id)
	{
		this.id = (byte[]) id.Clone ();
	}

	public byte[] GetId () => (byte[]) id.Clone ();
}

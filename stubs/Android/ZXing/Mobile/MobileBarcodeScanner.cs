// Stand-in for the Android host: ZXing.Mobile (ZXing.Net.Mobile), the camera barcode scanner. This
// phone has no camera: a scan ends at once with no result (as when the user cancels). The result
// type is BarcodeResult (ZXing's own is ZXing.Result, which would clash with Android.App.Result in
// files that import both namespaces).
using System;
using System.Threading.Tasks;
using Android.Content;

namespace ZXing.Mobile;

public class MobileBarcodeScanner
{
	/// <summary>Stand-in: a hook for a camera stand-in (a later issue); null = no camera.</summary>
	public static Func<BarcodeResult?>? CameraStandIn { get; set; }

	public static void Initialize (Android.App.Application application)
	{
	}

	public Task<BarcodeResult?> Scan () => Task.FromResult (CameraStandIn?.Invoke ());

	public Task<BarcodeResult?> Scan (MobileBarcodeScanningOptions options) => Scan ();

	public void Cancel ()
	{
	}
}

public class MobileBarcodeScanningOptions
{
	public bool? TryHarder { get; set; }

	public bool AutoRotate { get; set; }
}

/// <summary>A scanned barcode: its text and format name.</summary>
public class BarcodeResult
{
	public BarcodeResult (string text, string format)
	{
		Text = text;
		Format = format;
	}

	public string Text { get; }

	public string Format { get; }

	public override string ToString () => Text;
}

// Stand-in for the Android host (Mono.Android): the android.bluetooth.le scan callback type and failure codes.
namespace Android.Bluetooth.LE;

public enum ScanCallbackType
{
	AllMatches = 1,
	FirstMatch = 2,
	MatchLost = 4,
}

public enum ScanFailure
{
	AlreadyStarted = 1,
	ApplicationRegistrationFailed = 2,
	InternalError = 3,
	FeatureUnsupported = 4,
}

/*
 * Outcomes of a license check: valid, or which version, challenge-code or date rule failed.
 */
namespace LanviTia {
    internal enum LicenseValidity {
        Valid,
        VersionMismatch,
        InvalidChallengeCodeType,
        ChallengeCodeMismatch,
        ChallengeCodeEmpty,
        Expired,
        NotValidYet
    }
}

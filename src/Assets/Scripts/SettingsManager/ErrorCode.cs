/*
 * Codes for profile operations: no error, an empty field, and the profile existence cases.
 */
namespace Cyvatix.Profiles {
    public enum ErrorCode {
        none,
        fieldIsEmpty,
        profileIsExit,
        profileDoesNotExit
    }
}

/*
 * A single read-only int setting for the position of new windows.
 */
namespace FenviDor.Hmi.Options {
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public interface INewWindowPositionOptions {
        int NewWindowPosition { get; }
    }
}

/*
 * A UI element with a single read-write flag that tells whether it is located.
 */
using FenviDor.Validation;

namespace FenviDor.Hmi.Locating {
    [CheckTypePublic, CheckMemberPublic]
    public interface IUILocatable {
        bool IsLocated { get; set; }
    }
}

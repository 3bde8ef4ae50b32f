/*
 * Holds a LocatedProperty name and a LocatedIndex, both read-write, on an object that can locate
 * its children.
 */
using Torvoto.Annotations;
using FenviDor.Validation;

namespace FenviDor.Hmi.Locating {
    /// <summary>
    ///   定义能够定位到子对象的对象接口。
    /// </summary>
    [CheckTypePublic, CheckMemberPublic]
    public interface IUILocatableParent {
        string LocatedProperty { get; set; }

        int LocatedIndex { get; set; }
    }
}

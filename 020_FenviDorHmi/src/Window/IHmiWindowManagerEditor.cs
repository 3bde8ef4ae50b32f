/*
 * Changes the drop-down and right-down window settings; either may be cleared with null.
 */
using Torvoto.Annotations;

namespace FenviDor.Hmi.Window {
    public interface IHmiWindowManagerEditor {
        void ChangeDropDownWindow([CanBeNull] IWindowSettings dropDownWindow);

        void ChangeRightDownWindow([CanBeNull] IWindowSettings rightDownWindow);
    }
}

/*
 * Declares clipboard and selection commands, each paired with a Can method so that a caller can
 * check whether the command is available before invoking it.
 */
namespace ClipboardCommands
{
    internal interface IClipboardCommands
    {
        void Cut();
        bool CanCut();
        void Copy();
        bool CanCopy();
        void MultiCopy();
        bool CanMultiCopy();
        void Paste();
        bool CanPaste();
        void Delete();
        bool CanDelete();
        void SelectAll();
        bool CanSelectAll();
        void UnSelectAll();
        bool CanUnSelectAll();
        void ControlSetting();
        bool CanControlSetting();
    }
}

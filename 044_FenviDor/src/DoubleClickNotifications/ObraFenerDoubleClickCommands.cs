/*
 * Combines the clipboard and undo/redo commands with a designer double-click notification.
 */
using FenviDor.UndoRedo;

namespace DoubleClickNotifications
{
    internal interface ObraFenerDoubleClickCommands : ClipboardCommands.IClipboardCommands, IUndoRedo
    {
        void NotifyDesignerDoubleClicked();
    }
}

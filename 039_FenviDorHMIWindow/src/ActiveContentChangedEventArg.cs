using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.HMI.Window
{
    /// <summary>
    /// Published on the event aggregator when the workbench's active document changes (WindowService); the open window
    /// designers clear the undo steps on it when the undo settings ask for it (ResetStep).
    /// </summary>
    public class ActiveContentChangedEventArg
    {
        public ActiveContentChangedEventArg(IViewContent activeContent)
        {
            ActiveContent = activeContent;
        }

        /// <summary>The document now active; null when none is.</summary>
        public IViewContent ActiveContent { get; }
    }
}

/*
 * Brings the workbench's outline pad forward by looking up its pad descriptor by the OutlinePad
 * type, reading its dock state from the layout, and activating it.
 */
using AvalonDock;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.SharpDevelop;

namespace FenviDor.GraphicsDesigner.OutlineView
{
    public static class OutlineService
    {
        public static void ActiveOutlinePad()
        {
            PadDescriptor padDescriptor =
                WorkbenchSingleton.Workbench.GetPad(typeof (OutlinePad));
            // If no descriptor is found, nothing happens.
            if (padDescriptor != null)
            {
                DockableContentState state = WorkbenchSingleton.Workbench.WorkbenchLayout.GetState(padDescriptor);
                // Only these four states lead to activation; any other state leaves the pad as it
                // is.
                switch (state)
                {
                    case DockableContentState.Docked:
                    case DockableContentState.DockableWindow:
                    case DockableContentState.FloatingWindow:
                    case DockableContentState.Hidden:
                        WorkbenchSingleton.Workbench.WorkbenchLayout.ActivatePad(padDescriptor);
                        break;
                }
            }
        }
    }
}

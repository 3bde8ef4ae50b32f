/*
 * Brings the outline pad forward when the workbench has one registered, and returns quietly when
 * it has none.
 */
using AvalonDock;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.GraphicsDesigner.OutlineView
{
	public static class OutlineService
	{
		public static void ActiveOutlinePad()
		{
			var workbench = ICSharpCode.SharpDevelop.Gui.WorkbenchSingleton.Workbench;
			var desc = workbench.GetPad(typeof(OutlinePad));

			if (desc == null)
			{
				return;
			}

			var state = workbench.WorkbenchLayout.GetState(desc);

			// Only the four listed dock states activate the pad, and any other state leaves it
			// untouched.
			switch (state)
			{
				case DockableContentState.Docked:
				case DockableContentState.Hidden:
				case DockableContentState.Document:
				case DockableContentState.DockableWindow:
					workbench.WorkbenchLayout.ActivatePad(desc);
					break;
			}
		}
	}
}

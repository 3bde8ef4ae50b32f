/*
 * Builds a view menu of pads: every pad in the Torvoto category plus the error list and outline
 * pads, ordered by category. Each pad appears as a checkable item showing its parsed title. An
 * item is checked when the layout reports its pad as anything other than hidden, and clicking it
 * shows or hides that pad. While the workbench has no layout, the menu is empty.
 */
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.Core;
using ICSharpCode.Core.Presentation;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.AddIn.Commands.View
{
	public class PadMenuBuilder : IMenuItemBuilder
	{
		protected string Category { get { return "Torvoto"; } }
		public ICollection BuildItems(Codon codon, object owner)
		{
			ArrayList menuCommands = new ArrayList();
			// This check guards the GetState and ShowPad/HidePad calls, which all go through the
			// layout.
			if (WorkbenchSingleton.Workbench.WorkbenchLayout == null) return menuCommands;
			foreach (PadDescriptor pad in WorkbenchSingleton.Workbench.PadContentCollection.OrderBy(t => t.Category))
			{
				if (pad.Category == Category || pad.Class== "ICSharpCode.SharpDevelop.Gui.ErrorListPad" || pad.Class == "ICSharpCode.SharpDevelop.Gui.OutlinePad")
				{
					var menuItem = new MenuItem
					{
						IsChecked = (WorkbenchSingleton.Workbench.WorkbenchLayout.GetState(pad) != AvalonDock.DockableContentState.Hidden),
						IsCheckable = true,
						Header = StringParser.Parse(pad.Title),
						Tag = pad
					};
					menuItem.Click += new RoutedEventHandler(item_Click);
					menuCommands.Add(menuItem);
				}
			}
			return menuCommands;
		}
		
		void item_Click(object sender, RoutedEventArgs e)
		{
			var item = sender as MenuItem;
			var pad = item.Tag as PadDescriptor;
			// Because IsCheckable is set, WPF toggles IsChecked before raising Click, so the new
			// state decides whether to show or hide the pad.
			if (item.IsChecked)
			{
				WorkbenchSingleton.Workbench.WorkbenchLayout.ShowPad(pad);
			}
			else
			{
				WorkbenchSingleton.Workbench.WorkbenchLayout.HidePad(pad);
			}
		}

	}
}

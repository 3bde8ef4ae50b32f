/*
 * Builds the state menu from StateService, with one checkable item for each state. Each item is
 * headed by the state's value and checked when its key equals the current state. Nothing is built
 * while no project is open. Clicking an item makes the int key in its Tag the current state.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.Core;
using ICSharpCode.Core.Presentation;
using FenviDor.Project;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.AddIn.Commands.View
{
	public class StateBuilder : IMenuItemBuilder
	{
		public ICollection BuildItems(Codon codon, object owner)
		{
			ArrayList menuCommands = new ArrayList();
			if (null != FsProjectService.CurrentProject)
			{
				int state = StateService.CurrentState;
				foreach (var item in StateService.GetStateItems())
				{
					var menuItem = new MenuItem
					{
						IsChecked = (item.Key == state),
						IsCheckable = true,
						Header = item.Value,
						Tag = item.Key
					};
					menuItem.Click += new RoutedEventHandler(item_Click);
					menuCommands.Add(menuItem);
				}
			}
			return menuCommands;
		}

		private void item_Click(object sender, RoutedEventArgs e)
		{
			StateService.SetCurrentState((int)(sender as MenuItem).Tag);
		}
	}
}

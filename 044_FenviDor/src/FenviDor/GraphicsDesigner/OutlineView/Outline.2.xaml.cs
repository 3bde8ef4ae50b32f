/*
 * Code-behind for an outline control that holds a bindable, possibly null Root node and forwards
 * toolbar toggles to it. One toggle's check locks all nodes and another's unlocks them, while the
 * hide-all toggle hides them on check and shows them on uncheck. A double click runs the
 * set-properties command routed to the main window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Torvoto.Annotations;

namespace FenviDor.GraphicsDesigner.OutlineView
{
	public partial class Outline : UserControl
	{
		public static readonly DependencyProperty RootProperty = DependencyProperty.Register("Root", typeof(OutlineNode), typeof(Outline));

		public Outline()
		{
			InitializeComponent();
		}

		[CanBeNull]
		public OutlineNode Root
		{
			get { return (OutlineNode)GetValue(RootProperty); }
			set { SetValue(RootProperty, value); }
		}

		private void toggleButton2_Checked(object sender, RoutedEventArgs e)
		{
			if (Root != null)
				Root.LockAll();
		}

		private void toggleButton1_Checked(object sender, RoutedEventArgs e)
		{
			if (Root != null)
				Root.UnlockAll();
		}

		private void OnHideAllChecked(object sender, RoutedEventArgs e)
		{
			if (Root != null)
				Root.HideAll();
		}

		private void OnHideAllUnchecked(object sender, RoutedEventArgs e)
		{
			if (Root != null)
				Root.ShowAll();
		}

		private void MouseSelectObject(object sender, MouseButtonEventArgs e)
		{
			if (e.ClickCount == 2)
			{
				RoutedCommand cmd = (RoutedCommand)FenviDor.Commands.FenviDorCommands.SetProperties;
				cmd.Execute(null, (IInputElement)FenviDor.Services.Fs.Workbench.MainWindow);
			}

			// Every click is marked handled, single or double, so it stops here instead of
			// bubbling to parent elements.
			e.Handled = true;
		}
	}
}

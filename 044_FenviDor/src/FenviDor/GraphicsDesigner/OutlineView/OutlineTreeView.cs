/*
 * A drag tree view of outline nodes that exposes its template's scroll viewer, hides items whose
 * names don't match the filter, and sets a default margin on the design item of a singly selected
 * node.
 */
using System.Windows;
using System.Windows.Controls;
using GroupGraphicsCommands;

namespace FenviDor.GraphicsDesigner.OutlineView
{
	public class OutlineTreeView : DragTreeView
	{
		/// <summary>
		/// Registered read-only, so only the private setter can assign it and outside code can only
		/// read it.
		/// </summary>
		public static readonly DependencyPropertyKey ScrollViewerProperty =
			DependencyProperty.RegisterReadOnly("ScrollViewer",
			                                    typeof(ScrollViewer), typeof(OutlineTreeView), new FrameworkPropertyMetadata(null));

		public ScrollViewer ScrollViewer {
			get { return (ScrollViewer)GetValue(ScrollViewerProperty.DependencyProperty); }
			private set { SetValue(ScrollViewerProperty, value); }
		}


		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// The property becomes null if the template lacks this part or the part is not a
			// ScrollViewer.
			this.ScrollViewer = this.GetTemplateChild("Part_ScrollViewer") as ScrollViewer;
		}

		public override bool ShouldItemBeVisible(DragTreeViewItem dragTreeViewitem)
		{
			var node = dragTreeViewitem.DataContext as OutlineNode;

			// The match is a case-insensitive substring test, so filter "Btn" keeps a node named
			// "okbtn1", and an empty filter shows every item.
			return string.IsNullOrEmpty(this.Filter)
			       || node.Name.ToLower().Contains(this.Filter.ToLower());
		}

		protected override void SelectOnly(DragTreeViewItem item)
		{
			base.SelectOnly(item);
			// Runs after the base selection and passes the node's design item with a margin value
			// of 10.
			MarginOperation.SetMarginDefault((item.DataContext as OutlineNode).DesignItem, 10d);
		}
	}
}

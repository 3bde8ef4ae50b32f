/*
 * Scrolls the attached DataGrid whenever its selection changes, so that the first newly selected
 * item becomes visible.
 */
using System.Windows.Controls;
using Torvoto.Obdetor.Commons.Windows.Behaviors;

namespace Torvoto.Presentation.Behaviors.DataGrid
{
	/// <summary>
	///     描述： DataGrid选中行滚动到可视区
	/// </summary>
	public class DataGridSelectionBringIntoViewBehavior:BehaviorBase<DataGridSelectionBringIntoViewBehavior,System.Windows.Controls.DataGrid>
	{
		#region Methods

		protected override void OnAttached()
		{
			base.OnAttached();
			AssociatedObject.SelectionChanged += AssociatedObject_SelectionChanged;
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			AssociatedObject.SelectionChanged -= AssociatedObject_SelectionChanged;
		}

		private void AssociatedObject_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// A change that only removes items leaves AddedItems empty and nothing scrolls; when
			// several items are added, only the first is brought into view.
			if (e.AddedItems.Count > 0)
				AssociatedObject.ScrollIntoView(e.AddedItems[0]);
		}

		#endregion
	}
}

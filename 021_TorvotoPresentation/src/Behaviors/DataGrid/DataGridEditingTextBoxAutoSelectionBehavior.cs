/*
 * When the attached DataGrid prepares a cell for editing, it looks for a TextBox that the editing
 * template's root element names through the EditingTextBox attached property. It focuses that
 * TextBox and puts the caret at the character under the mouse pointer. If the pointer is not over
 * a character, it selects all of the text instead. The handler is added in OnAttached and removed
 * in OnDetaching, so it only runs while the behavior is attached.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace Torvoto.Presentation.Behaviors.DataGrid
{
	public class DataGridEditingTextBoxAutoSelectionBehavior : Behavior<System.Windows.Controls.DataGrid>
	{
		#region Properties

		/// <summary>
		/// Set this on the root element of a cell's editing template to point at the TextBox to
		/// focus; while it is null, the edit handler returns without doing anything.
		/// </summary>
		public static readonly DependencyProperty EditingTextBoxProperty = DependencyProperty.RegisterAttached("EditingTextBox", typeof(TextBox), typeof(DataGridEditingTextBoxAutoSelectionBehavior), new FrameworkPropertyMetadata(null));

		public static TextBox GetEditingTextBox(DependencyObject obj)
		{
			return (TextBox)obj.GetValue(EditingTextBoxProperty);
		}

		public static void SetEditingTextBox(DependencyObject obj, TextBox value)
		{
			obj.SetValue(EditingTextBoxProperty, value);
		}

		#endregion

		#region Overrides

		protected override void OnAttached()
		{
			base.OnAttached();
			AssociatedObject.PreparingCellForEdit += AssociatedObject_PreparingCellForEdit;
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			AssociatedObject.PreparingCellForEdit -= AssociatedObject_PreparingCellForEdit;
		}

		#endregion

		#region Event Handlers

		private void AssociatedObject_PreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
		{
			ContentPresenter editingElement = e.EditingElement as ContentPresenter;
			if (editingElement == null)
				return;

			// The editing template's root is taken to be the first visual child of the
			// ContentPresenter, and the attached property is read from that root.
			DependencyObject child = VisualTreeHelper.GetChild(editingElement, 0);
			if (child == null)
				return;

			TextBox editingTextBox = GetEditingTextBox(child);
			if (editingTextBox == null)
				return;

			editingTextBox.Focus();

			// The mouse position is taken relative to the TextBox, so a click inside the cell maps
			// to a character position in its text.
			if (!PlaceCaretOnTextBox(editingTextBox, Mouse.GetPosition(editingTextBox)))
			{
				editingTextBox.SelectAll();
			}
		}

		#endregion

		#region Help Methods

		private static bool PlaceCaretOnTextBox(TextBox textBox, Point position)
		{
			// Because snapToText is false, a point that is not over any character yields -1, and
			// the caller then falls back to SelectAll.
			int charIndex = textBox.GetCharacterIndexFromPoint(position, false);

			if (charIndex >= 0)
			{
				textBox.Select(charIndex, 0);
				return true;
			}

			return false;
		}

		#endregion
	}
}

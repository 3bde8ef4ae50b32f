/*
 * Declares an attached boolean flag, EnsureParentRowSelected, which any DependencyObject can carry
 * and which is read and written through the static Get/Set pair. It also publishes a component
 * resource key under which a single-click edit cell style can be registered and looked up. Nothing
 * in this class reads the flag or the key itself.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torvoto.Presentation.Behaviors.DataGrid
{
	/// <summary>
	///     DataGrid行选中，自动进行编辑
	/// </summary>
	public class DataGridCellSelectedAutoEditBehavior
	{
		#region Fields

		/// <summary>
		/// The flag starts out false for every element until SetEnsureParentRowSelected or XAML
		/// assigns it.
		/// </summary>
		public static readonly DependencyProperty EnsureParentRowSelectedProperty = DependencyProperty.RegisterAttached("EnsureParentRowSelected",
																														typeof(bool),
																														typeof(DataGridCellSelectedAutoEditBehavior),
																														new FrameworkPropertyMetadata(Boxes.False));

		/// <summary>
		/// The key is scoped to this type, so a style stored under it is found by that owner type
		/// and this name.
		/// </summary>
		public static ComponentResourceKey SingleClickEditCellStyleKey = new ComponentResourceKey(typeof(DataGridCellSelectedAutoEditBehavior), "SingleClickEditCellStyleKey");

		#endregion

		#region Methods

		public static bool GetEnsureParentRowSelected(DependencyObject obj)
		{
			return (bool)obj.GetValue(EnsureParentRowSelectedProperty);
		}

		public static void SetEnsureParentRowSelected(DependencyObject obj, bool value)
		{
			obj.SetValue(EnsureParentRowSelectedProperty, value);
		}

		#endregion
	}
}

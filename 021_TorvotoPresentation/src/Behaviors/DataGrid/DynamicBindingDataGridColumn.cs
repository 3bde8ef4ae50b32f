/*
 * A template column whose Width defaults to SizeToHeader rather than the inherited default; the
 * static constructor overrides the metadata for this type only.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torvoto.Presentation.Behaviors.DataGrid
{
	/// <summary>
	///     描述：支持Binding的Template列
	/// </summary>
	public class DynamicBindingDataGridColumn:DataGridTemplateColumn
	{
		#region Fields

		private static readonly DataGridLength DefaultWidth = new DataGridLength(0.0, DataGridLengthUnitType.SizeToHeader);

		#endregion

		#region Constructors

		static DynamicBindingDataGridColumn()
		{
			WidthProperty.OverrideMetadata(typeof(DynamicBindingDataGridColumn), new FrameworkPropertyMetadata(DefaultWidth));
		}

		#endregion
	}
}

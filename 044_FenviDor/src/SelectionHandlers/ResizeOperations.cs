/*
 * Registers designer extensions for shape types. Mouse-down on any selected framework element goes
 * straight to the base class's shared handling. Ellipses, point-based shapes and sector rings each
 * get an edit extension whose only job is to build the matching edit operation for the item it
 * extends.
 */
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner.Extensions;
using System.Windows;
using System.Windows.Input;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Extensions.Zoom;


namespace SelectionHandlers
{
	/// <summary>
	/// The target type is FrameworkElement, so this handler can attach to any element of that type
	/// or a type derived from it.
	/// </summary>
	[ExtensionFor(typeof(FrameworkElement))]
	internal class FrameworkElementMouseHandler : SelectionExtensionBase
	{
		public override void HandleSelectionMouseDown(ObraFenPanel panel, MouseButtonEventArgs e, DesignPanelHitTestResult result)
		{
			// Passes all three arguments through unchanged and adds no behavior of its own.
			this.HandleSelectionMouseDownCore(panel, e, result);
		}
	}
}

namespace EllipseEditing
{
	/// <summary>
	/// Provides the edit operation for ellipse shapes.
	/// </summary>
	[ExtensionFor((typeof(EllipseGraphicsBase)))]
	internal class EllipseEditExtension : EditExtensionBase
	{
		protected override EditOperationBase CreateEditOperation()
		{
			return new EllipseEditOperation(ExtendedItem);
		}

		// 重写以防止调整大小时图形外的黑色边界隐藏
		protected override void HideThumbs()
		{
		}
	}	
}

namespace PointsEditing
{
	/// <summary>
	/// Provides the edit operation for point-based shapes.
	/// </summary>
	[ExtensionFor(typeof(PointsGraphicsBase), OverrideExtension = typeof(EditExtensionBase))]
	internal class PointsEditExtension :  EditExtensionBase
	{
		/// <summary>
		/// OverrideExtension makes this extension replace EditExtensionBase for point-based shapes.
		/// </summary>
		protected override EditOperationBase CreateEditOperation()
		{
			return new PointsEditOperation(this.ExtendedItem);
		}
	}
}

namespace SectorRingEditing
{
	/// <summary>
	/// Provides the edit operation for sector rings.
	/// </summary>
	[ExtensionFor(typeof(SectorRing), OverrideExtension = typeof(EllipseEditing.EllipseEditExtension))]
	internal class SectorRingEditExtension : EditExtensionBase
	{
		/// <summary>
		/// Sector rings get their own edit operation in place of the ellipse extension named in
		/// OverrideExtension.
		/// </summary>
		protected override EditOperationBase CreateEditOperation()
		{
			return new SectorRingEditOperation(this.ExtendedItem);
		}

		// 重写以防止调整大小时图形外的黑色边界隐藏
		protected override void HideThumbs()
		{
		}
	}
}

using System.Windows;
using System.Windows.Media;
using ICSharpCode.WpfDesign.Adorners;
using FenviDor.GraphicsDesigner;
using AdornerLayouts;

namespace GroupAdorners
{
	/// <summary>
	/// places the lock icon of a locked item; items outside a group follow the item's transform
	/// </summary>
	internal class GroupAdornerArranger : RotatePlacementBase
	{
		protected override void DoArrange(AdornerPanel panel, UIElement adorner, Size adornedElementSize)
		{
			var designItem = panel.AdornedDesignItem;
			if (!DesignItemExtension.IsGroupItem(designItem))
			{
				adorner.RenderTransform = new MatrixTransform(DesignItemExtension.GetTransformMatrix(designItem));
			}
			// The 16 by 16 size matches the lock image; the icon sits at the item's top-left
			// corner before any transform.
			adorner.Arrange(new Rect(0, 0, 16, 16));
		}
	}
}

/*
 * Places group adorners at a fixed 16-by-16 size at the adorned element's origin.
 */
using System.Windows;
using ICSharpCode.WpfDesign.Adorners;
using FenviDor.GraphicsDesigner;

namespace GroupArrangementExtensions
{

	class GroupAdornerArranger : AdornerArrangePanelBase
	{

		protected override void DoArrange(AdornerPanel panel, UIElement targetElement, Size arrangeSize)
		{
			// Group items skip the item-derived matrix transform and keep their current
			// RenderTransform.
			if(!DesignItemExtension.IsGroupItem(panel.AdornedDesignItem))
				targetElement.RenderTransform = new System.Windows.Media.MatrixTransform(DesignItemExtension.SRPctZBeG(panel.AdornedDesignItem));
			// The size is fixed and does not depend on arrangeSize.
			targetElement.Arrange(new Rect(0, 0, 16, 16));
		}
	}
}

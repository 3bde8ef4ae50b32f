/*
 * Acts as the designer's placement behavior for Canvas containers, on top of snapline placement.
 * It writes placement bounds to Canvas.Left and Canvas.Top, raising each to a minimum taken from
 * the XYMinimum app setting. Items leaving the canvas lose their Left and Top values, and items
 * entering it lose their alignment and margin, so layout from one container does not carry into
 * the next.
 */
namespace FenviDor.GraphicsDesigner.Extensions
{
	using System.Windows;
	using System.Windows.Controls;

	using ICSharpCode.WpfDesign;
	using ICSharpCode.WpfDesign.Designer.Extensions;
	using ICSharpCode.WpfDesign.Extensions;

	using Torvoto.Presentation;

	/// <summary>
	/// Registered in place of CanvasPlacementSupport, so the designer uses this class for Canvas
	/// instead of that behavior.
	/// </summary>
	[ExtensionFor(typeof(Canvas), OverrideExtension = typeof(CanvasPlacementSupport))]
	public sealed class CanvasPlacement : SnaplinePlacementBehavior
	{
		private static double GetLeft(UIElement element)
		{
			return (double)element.GetValue(Canvas.LeftProperty);
		}

		private static double GetTop(UIElement element)
		{
			return (double)element.GetValue(Canvas.TopProperty);
		}

		public override void SetPosition(PlacementInformation info)
		{
			base.SetPosition(info);

			var element1 = (UIElement)info.Item.View;
			var bounds = info.Bounds;

			// The setting is read on every call; if it is missing or not an integer, -7 is used.
			int xyMinimum;
			if (!int.TryParse(System.Configuration.ConfigurationManager.AppSettings["XYMinimum"], out xyMinimum))
			{
				xyMinimum = -7;
			}

			// Left is written only when the bounds differ from the current value. The check uses
			// the unclamped X, so X = -12 with Left already at -7 still passes and writes -7
			// again.
			if (!DoubleUtil.AreClose(bounds.X, GetLeft(element1)))
			{
				if (bounds.X < xyMinimum)
				{
					bounds.X = xyMinimum;
				}
				DesignItemExtension.SetAttachedPropertyValue(info.Item, Canvas.LeftProperty, bounds.X);
			}

			if (!DoubleUtil.AreClose(bounds.Y, GetTop(element1)))
			{
				if (bounds.Y < xyMinimum)
				{ 
					bounds.Y = xyMinimum;
				}
				DesignItemExtension.SetAttachedPropertyValue(info.Item, Canvas.TopProperty, bounds.Y);
			}
		}

		public override void LeaveContainer(PlacementOperation operation)
		{
			base.LeaveContainer(operation);
			foreach (var element1 in operation.PlacedItems)
			{
				element1.Item.Properties.GetAttachedProperty(Canvas.LeftProperty).Reset();
				element1.Item.Properties.GetAttachedProperty(Canvas.TopProperty).Reset();
			}
		}

		public override void EnterContainer(PlacementOperation operation)
		{
			base.EnterContainer(operation);
			foreach (var element1 in operation.PlacedItems)
			{
				element1.Item.Properties[FrameworkElement.HorizontalAlignmentProperty].Reset();
				element1.Item.Properties[FrameworkElement.VerticalAlignmentProperty].Reset();
				element1.Item.Properties[FrameworkElement.MarginProperty].Reset();
			}
		}
	}
}

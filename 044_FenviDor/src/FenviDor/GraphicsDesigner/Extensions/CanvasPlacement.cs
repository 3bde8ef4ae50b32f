using System.Configuration;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Extensions;
using ICSharpCode.WpfDesign.Extensions;
using Torvoto.Presentation;

namespace FenviDor.GraphicsDesigner.Extensions
{
    /// <summary>
    ///     Handles placement of elements within a System.Windows.Controls.Canvas.
    /// </summary>
    [ExtensionFor(typeof (Canvas), OverrideExtension = typeof (CanvasPlacementSupport))]
    public sealed class CanvasPlacement : SnaplinePlacementBehavior
    {
        // The grid alignment (GridSettingInfo.AutoAlign, from the tool bar's check box and the menu) that snaps a
        // move, insert or resize to the grid once the snap lines are applied; the canvas has one placement behavior.
        private readonly GridPlacementBehavior _gridPlacement = new GridPlacementBehavior();

        public override void BeforeSetPosition(PlacementOperation operation)
        {
            base.BeforeSetPosition(operation);
            _gridPlacement.BeforeSetPosition(operation);
        }

        private static double GetLeft(UIElement element)
        {
            return (double)element.GetValue(Canvas.LeftProperty);
        }

        private static double GetTop(UIElement element)
        {
            return (double)element.GetValue(Canvas.TopProperty);
        }

        /// <summary>
        ///     Sets position of a control
        /// </summary>
        public override void SetPosition(PlacementInformation info)
        {
            base.SetPosition(info);
            UIElement element = info.Item.View;
            // Rect is a struct, so clamping this copy leaves info.Bounds itself unchanged.
            Rect bounds = info.Bounds ;
            int balance;
            // XYMinimum comes from the app settings. When it is absent or not an integer, the
            // minimum falls back to -7.
            if (!int.TryParse(ConfigurationManager.AppSettings["XYMinimum"], out balance))
            {
                balance =-7;
            }
            // Left is written only when the new X differs from the current value, so the clamp
            // applies only on a real change. With a minimum of -7, an X of -12 becomes -7 and an X
            // of -3 stays.
            if (!DoubleUtil.AreClose(bounds.X, GetLeft(element)))
            {
                if (bounds.X < balance)
                {
                    bounds.X = balance;
                }
                DesignItemExtension.SetAttachedPropertyValue(info.Item, Canvas.LeftProperty, bounds.X);
            }
            if (!DoubleUtil.AreClose(bounds.Y, GetTop(element)))
            {
                if (bounds.Y < balance)
                {
                    bounds.Y = balance;
                }
                DesignItemExtension.SetAttachedPropertyValue(info.Item, Canvas.TopProperty, bounds.Y);
            }
        }
        /// <summary>
        ///     when moving child to another container, its canvas position is reset
        /// </summary>
        public override void LeaveContainer(PlacementOperation operation)
        {
            base.LeaveContainer(operation);
            // Stale canvas offsets are cleared so they do not carry into the new container.
            foreach (PlacementInformation info in operation.PlacedItems)
            {
               info.Item.Properties.GetAttachedProperty(Canvas.LeftProperty).Reset();
               info.Item.Properties.GetAttachedProperty(Canvas.TopProperty).Reset();
            }
        }
        /// <summary>
        ///     when moving child from another container,
        ///     its alignment and margin are reset
        /// </summary>
        public override void EnterContainer(PlacementOperation operation)
        {
            base.EnterContainer(operation);
            // Leftover alignment and margin are cleared so that only Canvas.Left and Canvas.Top
            // place the item here.
            foreach (PlacementInformation info in operation.PlacedItems)
            {
               info.Item.Properties[FrameworkElement.HorizontalAlignmentProperty].Reset();
               info.Item.Properties[FrameworkElement.VerticalAlignmentProperty].Reset();
               info.Item.Properties[FrameworkElement.MarginProperty].Reset();
            }
        }
    }
}

/*
 * Adds canvas-position handles to the primary selected element when it sits directly inside a
 * Canvas and the designer option is on. The four handles are built only for unrotated elements and
 * start out not hit-testable. ShowHandles and HideHandles later switch them on and off; when no
 * handles were built, both calls do nothing.
 */
using ICSharpCode.WpfDesign.Designer.Extensions;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.WpfDesign.Extensions;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Designer.Controls;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Services;
using Torvoto.Presentation;

namespace CanvasPositionAdorners
{
    [ExtensionServer(typeof(PrimarySelectionExtensionServer))]
    [ExtensionFor(typeof(FrameworkElement), OverrideExtension = typeof(CanvasPositionExtension))]
    internal class CanvasPositionAdornerProvider : AdornerProvider
    {
        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Returning here, before the panel exists, leaves this provider with no adorner at
            // all.
            if (HmiServices.DesignerOptions.UseCanvasPosition == false)
                return;
            if (this.ExtendedItem.Parent == null || !typeof(Canvas).IsAssignableFrom(this.ExtendedItem.Parent.ComponentType))
                return;

            FrameworkElement element = (FrameworkElement)this.ExtendedItem.Component;
            AdornerPanel panel = new AdornerPanel();
            // Rotated elements still get an empty panel, but marginHandles stays null.
            if (DoubleUtil.IsZero(ShapeRotate.GetAngle(element)))
            {
                marginHandles = new MarginHandle[]
                {
                    new CanvasPositionHandle(this.ExtendedItem, panel, HandleOrientation.Left) { IsHitTestVisible = false },
                    new CanvasPositionHandle(this.ExtendedItem, panel, HandleOrientation.Top) { IsHitTestVisible = false },
                    new CanvasPositionHandle(this.ExtendedItem, panel, HandleOrientation.Right) { IsHitTestVisible = false },
                    new CanvasPositionHandle(this.ExtendedItem, panel, HandleOrientation.Bottom) { IsHitTestVisible = false }
                };
            }
            this.Adorners.Add(panel);
        }

        /// <summary>
        /// Held as object and cast back to MarginHandle[] in both show and hide methods.
        /// </summary>
        object marginHandles;
        public void ShowHandles()
        {
            if (marginHandles == null)
                return;
            foreach (var handle in ((MarginHandle[])marginHandles))
            {
                handle.ShouldBeVisible = true;
                handle.Visibility = Visibility.Visible;
                // Runs last, after both visibility flags are set, passing the handle's own length.
                handle.DecideVisiblity(handle.HandleLength);
            }
        }
        public void HideHandles()
        {
            if (marginHandles == null)
                return;
            foreach (var handle in ((MarginHandle[])marginHandles))
            {
                handle.ShouldBeVisible = false;
                // Hidden, unlike Collapsed, keeps the handle's layout space in WPF.
                handle.Visibility = Visibility.Hidden;
            }
        }
    }
}

/*
 * Draws the HMI window's border on the designer canvas as a permanent adorner of each
 * WindowCanvas. On initialization it reads the window info from the design services' WindowModel
 * and adds a border whose color and thickness are bound to that info, so later border edits show
 * without rebuilding the adorner.
 */
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Media;
using Torvoto.Annotations;
using FenviDor.Hmi.Window;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Extensions;
using System.Windows;
using System.Windows.Data;

namespace FenviDor.HMI.Window.Designer
{
    /// <summary>
    /// Provides the permanent adorner for the HMI window border.
    /// </summary>
    [ExtensionFor(typeof(WindowCanvas))]
    public class WindowBorderExtension:PermanentAdornerProvider
    {
        /// <summary>
        /// Called when extensions are initialized.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();

            var windowInfo = ExtendedItem.Services.GetRequiredService<WindowModel>().WindowInfo;

            // FillContent sizes the border to the canvas content, and Background order places it
            // beneath the other adorners.
            AddAdorner(AdornerPlacement.FillContent, AdornerOrder.Background, GetBorder(windowInfo));
        }

        [NotNull]
        private static CustomBorder GetBorder([NotNull]HMIWindowInfo windowInfo)
        {
            // Hit testing is off so clicks reach the canvas and the items beneath the border.
            CustomBorder result = new CustomBorder { DataContext = windowInfo, IsHitTestVisible = false };
            result.SetBinding(ShapeDashStyle.LineColorProperty, new Binding("WindowBorder.BorderColor"));
            result.SetBinding(ShapeDashStyle.LineWidthProperty, new Binding("WindowBorder.BorderThickness"));
            return result;
        }
    }
}

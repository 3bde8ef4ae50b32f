/*
 * Puts a permanent grid overlay on each Canvas in the design surface. On initialization it creates
 * a GridPanel and binds its on/off state, horizontal and vertical spacing and colour one-way to
 * the shared GridSettingInfo.Instance. Because of these bindings, later setting changes reach the
 * panel without rebuilding the adorner. The panel is then wrapped in an AdornerPanel that covers
 * the canvas.
 */
using System.Windows.Controls;
using System.Windows;
using Torvoto.Controls;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Settings.Grid;
using ICSharpCode.WpfDesign.Designer.Xaml;
using ICSharpCode.WpfDesign.Designer.Services;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace GridCanvasAdorners
{
    /*画布适配器，绘制网格*/
    [ExtensionFor(typeof(Canvas))]
    class CanvasGridAdornerProvider : PermanentAdornerProvider
    {
        protected override void OnInitialized()
        {
            base.OnInitialized();
            #region 网格
            GridPanel panel = new GridPanel();
            // Binding by the registered property names keeps the path in step with
            // GridSettingInfo's dependency properties.
            Binding onBind = new Binding(GridSettingInfo.IsShowProperty.Name)
            {
                Source = GridSettingInfo.Instance,
                Mode = BindingMode.OneWay
            };
            panel.SetBinding(GridPanel.GridOnProperty, onBind);

            Binding horiOffBind = new Binding(GridSettingInfo.HorizontalOffSetProperty.Name)
            {
                Source = GridSettingInfo.Instance,
                Mode = BindingMode.OneWay
            };
            panel.SetBinding(GridPanel.HorizontalOffsetProperty, horiOffBind);
            Binding verticalOffBind = new Binding(GridSettingInfo.VerticalOffSetProperty.Name)
            {
                Source = GridSettingInfo.Instance,
                Mode = BindingMode.OneWay
            };
            panel.SetBinding(GridPanel.VerticalOffsetProperty, verticalOffBind);
            Binding colorBind = new Binding(GridSettingInfo.GridColorProperty.Name)
            {
                Source = GridSettingInfo.Instance,
                Mode = BindingMode.OneWay
            };
            panel.SetBinding(GridPanel.GridColorProperty, colorBind);
            // FillContent stretches the grid over the whole adorned canvas.
            AdornerPanel.SetPlacement(panel, AdornerPlacement.FillContent);
            var aPanel = new AdornerPanel();
            aPanel.Children.Add(panel);
            // Adding the AdornerPanel to Adorners is what makes the grid appear over the canvas.
            this.Adorners.Add(aPanel);
            #endregion
        }
    }
}

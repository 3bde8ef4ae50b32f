/*
 * Puts a grid layer over each Canvas in the designer. On initialization it builds one adorner
 * panel holding a GridPanel, whose visibility, color and horizontal and vertical offsets follow
 * the shared grid settings, and stretches it to fill the canvas content.
 */
using System.Windows;
using System.Windows.Data;
using Csla;
using Torvoto.Controls;
using FenviDor.GraphicsDesigner.Settings.Grid;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Extensions;

namespace CanvasGridAdorners
{
    using System.Windows.Controls;

    [ExtensionFor(typeof(Canvas))]
    class CanvasGridAdornerProvider : PermanentAdornerProvider
    {
        protected override void OnInitialized()
        {
            base.OnInitialized();

            AdornerPanel adornerPanel;
            GridPanel gridPanel;

            adornerPanel = new AdornerPanel();

            gridPanel = new GridPanel();

            var gridSetting = GridSettingInfo.Instance;

            // Each binding is one-way from the singleton settings object, so a setting change
            // reaches every canvas grid while the panel never writes back. Each path is taken from
            // the registered property's name.
            gridPanel.SetBinding(GridPanel.GridOnProperty, new Binding(GridSettingInfo.IsShowProperty.Name)
            {
                Source = gridSetting,
                Mode = BindingMode.OneWay
            });

            gridPanel.SetBinding(GridPanel.GridColorProperty, new Binding(GridSettingInfo.GridColorProperty.Name)
            {
                Source = gridSetting,
                Mode = BindingMode.OneWay
            });

            gridPanel.SetBinding(GridPanel.HorizontalOffsetProperty, new Binding(GridSettingInfo.HorizontalOffSetProperty.Name)
            {
                Source = gridSetting,
                Mode = BindingMode.OneWay
            });

            gridPanel.SetBinding(GridPanel.VerticalOffsetProperty, new Binding(GridSettingInfo.VerticalOffSetProperty.Name)
            {
                Source = gridSetting,
                Mode = BindingMode.OneWay
            });

            // FillContent sizes the grid to the adorned canvas.
            AdornerPanel.SetPlacement(gridPanel, AdornerPlacement.FillContent);

            adornerPanel.Children.Add(gridPanel);

            Adorners.Add(adornerPanel);
        }
    }
}

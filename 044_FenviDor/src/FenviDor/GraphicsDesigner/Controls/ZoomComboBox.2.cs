/*
 * Provides a toolbar combo box for choosing the zoom level. Its items come from the shared
 * ZoomCollection. Its selected value is bound two-way to the current zoom on ZoomSettingInfo, so
 * choosing an item writes the zoom, and a zoom change elsewhere reselects the matching item.
 */
using ICSharpCode.Core.Presentation;
using ICSharpCode.WpfDesign.Designer;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Extensions.Zoom;
namespace FenviDor.GraphicsDesigner.Controls
{
    public class ZoomComboBox : ComboBox, IStatusUpdate
    {
        static ZoomComboBox()
        {
            // Uses the toolbar's combo box style so it matches other combo boxes hosted in a
            // ToolBar.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ZoomComboBox), new FrameworkPropertyMetadata(ToolBar.ComboBoxStyleKey));
        }
        public ZoomComboBox()
        {
            Width = 60;
            // The "Key" of the selected item is what flows through SelectedValue to the zoom
            // setting, while "Value" is only shown as text.
            SelectedValuePath = "Key";
            DisplayMemberPath = "Value";
            ItemsSource = ZoomCollection.Instance;
            var binding = new Binding(ZoomSettingInfo.CurrentZoomProperty.Name)
            {
                Source = ZoomSettingInfo.Instance,
                Mode = BindingMode.TwoWay
            };
            SetBinding(SelectedValueProperty, binding);
        }
        public void UpdateStatus()
        {
            // The control is enabled only while a graphics view is able to draw.
            this.IsEnabled = ActiveGraphicsViewHelper.CanDrawingGraphics;
        }
        public void UpdateText()
        {
        }
    }
}

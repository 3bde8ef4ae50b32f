/*
 * Extends the designer's resize thumb with a ResizeType dependency property and its own default
 * style, and turns a double-click on the thumb into opening the settings for the item it adorns.
 */
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Designer.Controls;
using FenviDor.GraphicsDesigner.Operations;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FenviDor.GraphicsDesigner.Controls
{
    public class CustomResizeThumb : ResizeThumb
    {
        public ResizeType ResizeType
        {
            get { return (ResizeType)GetValue(ResizeTypeProperty); }
            set { SetValue(ResizeTypeProperty, value); }
        }
        /// <summary>
        /// When neither a style nor a binding sets a value, the thumb reports SingleSelection.
        /// </summary>
        public static readonly DependencyProperty ResizeTypeProperty =
            DependencyProperty.Register("ResizeType", typeof(ResizeType), typeof(CustomResizeThumb), new UIPropertyMetadata(ResizeType.SingleSelection));

        static CustomResizeThumb()
        {
            // OverrideMetadata defines DefaultValue, this defines the default style's TargetType.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomResizeThumb), new FrameworkPropertyMetadata(typeof(CustomResizeThumb)));
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            // The event is marked handled before any checks, so the double-click is consumed even
            // when no settings open.
            e.Handled = true;
            var parentAdornerPanel = Parent as AdornerPanel;
            // Settings open only when the thumb sits directly in an AdornerPanel that adorns an
            // item whose view is not a Canvas.
            if (parentAdornerPanel != null && parentAdornerPanel.AdornedDesignItem != null && !(parentAdornerPanel.AdornedDesignItem.View is Canvas))
            {
                SettingOperation.ShowSetting(parentAdornerPanel.AdornedDesignItem, null);
            }
        }
    }
}

/*
 * A resize thumb for the designer's adorner panel. It uses a default style keyed by its own type
 * and carries a ResizeType dependency property that defaults to single selection. On double-click
 * it passes the adorned design item to SettingOperation.ShowSetting, unless that item's view is a
 * Canvas.
 */
using System.Windows;
using System.Windows.Input;

using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Designer.Controls;

namespace FenviDor.GraphicsDesigner.Controls
{
    public class CustomResizeThumb : ResizeThumb
    {
        static CustomResizeThumb()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomResizeThumb), new FrameworkPropertyMetadata(typeof(CustomResizeThumb)));
            ResizeTypeProperty = DependencyProperty.Register("ResizeType", typeof(ResizeType), typeof(CustomResizeThumb), new UIPropertyMetadata(ResizeType.SingleSelection));
        }

        public static readonly DependencyProperty ResizeTypeProperty;

        public ResizeType ResizeType
        {
            get { return (ResizeType)GetValue(ResizeTypeProperty); }
            set { SetValue(ResizeTypeProperty, value); }
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            // The event is marked handled before any check, so a double-click never reaches
            // elements further up, even when no settings are shown.
            e.Handled = true;
            var parnet = this.Parent as AdornerPanel;
            // Nothing is shown if the thumb's logical parent is not an AdornerPanel, or if the
            // panel has no adorned item.
            if (parnet != null && parnet.AdornedDesignItem != null && !(parnet.AdornedDesignItem.View is System.Windows.Controls.Canvas))
            {
                Operations.SettingOperation.ShowSetting(parnet.AdornedDesignItem, null);
            }
        }
    }
}

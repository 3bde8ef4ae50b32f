/*
 * Rotate handle used in the designer's adorner layer. Its static constructor gives every instance
 * a rotate cursor, its own type-keyed default style and a default size of 30 by 30. A double-click
 * opens the settings for the design item that the hosting AdornerPanel adorns.
 */
using ICSharpCode.WpfDesign.Adorners;
using FenviDor.GraphicsDesigner.Operations;
using System.Windows;
using System.Windows.Input;
using DesignItem = ICSharpCode.WpfDesign.DesignItem;
using Thumb = System.Windows.Controls.Primitives.Thumb;
using PlacementAlignment = ICSharpCode.WpfDesign.PlacementAlignment;

namespace FenviDor.GraphicsDesigner.Controls
{
    /// <summary>
    /// A thumb used for rotating elements.
    /// </summary>
    public class RotateThumb : Thumb
    {
        /// <summary>
        /// Gets/Sets the alignment of this thumb.
        /// </summary>
        public PlacementAlignment Alignment { get; set; }

        static RotateThumb()
        {
            // Overriding metadata changes only the defaults for this type, so a value set
            // explicitly on an instance still takes precedence.
            FrameworkElement.CursorProperty.OverrideMetadata(
                typeof(RotateThumb), new FrameworkPropertyMetadata(CustomResources.RotateCursor));
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(RotateThumb), new FrameworkPropertyMetadata(typeof(RotateThumb)));
            FrameworkElement.HeightProperty.OverrideMetadata(
                typeof(RotateThumb), new FrameworkPropertyMetadata(30d));
            FrameworkElement.WidthProperty.OverrideMetadata(
                typeof(RotateThumb), new FrameworkPropertyMetadata(30d));
        }
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            // Parent is the logical parent, so the thumb must be a direct child of an AdornerPanel
            // that has an adorned item. In any other placement the double-click does nothing.
            var panel = Parent as AdornerPanel;
            if (panel != null && panel.AdornedDesignItem != null)
            {               
                SettingOperation.ShowSetting(panel.AdornedDesignItem, null);
            }
            
        }
    }
}

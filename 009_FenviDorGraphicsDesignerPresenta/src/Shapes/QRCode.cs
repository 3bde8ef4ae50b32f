/*
 * Provides a code-display control whose look comes from the theme style keyed by its own type. It
 * adds one setting, CodeType, which selects the kind of code and defaults to CodeType.QRCode.
 */
using System.Windows;
using System.Windows.Controls;
using FenviDor.Hmi.Components.Parts.QRCodePart;
using Binding = System.Windows.Data.Binding;
using BindingExpression = System.Windows.Data.BindingExpression;
using Image = System.Windows.Controls.Image;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;
using Size = System.Windows.Size;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
     public class QRCode:ControlBase
    {
        /// <summary>
        /// AffectsRender makes any change of CodeType invalidate rendering, so the displayed code
        /// is redrawn without further calls.
        /// </summary>
        public static readonly DependencyProperty CodeTypeProperty =   DependencyProperty.Register("CodeType", typeof(CodeType), typeof(QRCode), new FrameworkPropertyMetadata(CodeType.QRCode, FrameworkPropertyMetadataOptions.AffectsRender));
        public CodeType CodeType
        {
            get { return (CodeType)GetValue(CodeTypeProperty); }
            set { SetValue(CodeTypeProperty, value); }
        }
        static QRCode()
        {
            // Without this override, the control would take its base class's style rather than the
            // one defined for QRCode.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(QRCode), new FrameworkPropertyMetadata(typeof(QRCode)));
        }
    }
}

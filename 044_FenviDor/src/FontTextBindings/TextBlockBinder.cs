/*
 * Connects a designer TextBlock's properties to a text-info object through WPF data bindings, with
 * the supplied object set as each binding's explicit Source. BindTextBlock checks both arguments,
 * then runs three steps in order: text content, font settings, then layout. Font paths all point
 * into the source's "Font" sub-object and are built once from FontInfo's registered property
 * names. Three factory helpers differ only in binding mode and an optional converter. The source
 * is typed object, so paths are resolved when the binding is applied, and a missing property gives
 * a binding error rather than an exception.
 */
using System;
using System.Windows;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Converters;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.HMI.Controls.Converters;
using FenviDor.Models.HMI;
using FenviDor.Models.HMI.Converters;

namespace FontTextBindings
{
    /// <summary>
    /// 文本Shape的绑定
    /// </summary>
    internal static class TextBlockBinder
    {
        #region 常量
        /// <summary>
        /// Each path is built from the dependency property's registered Name rather than a literal,
        /// so a property registered as X yields the path "Font.X".
        /// </summary>
        private static readonly string FontFamilyPath = "Font." + FontInfo.FontNameProperty.Name;
        private static readonly string FontSizePath = "Font." + FontInfo.FontSizeProperty.Name;
        private static readonly string FontColorPath = "Font." + FontInfo.FontColorProperty.Name;
        private static readonly string ShadowColorPath = "Font." + FontInfo.ShadowColorProperty.Name;
        private static readonly string FontIsBoldPath = "Font." + FontInfo.IsBoldProperty.Name;
        private static readonly string FontIsItalicPath = "Font." + FontInfo.IsItalicProperty.Name;
        private static readonly string FontIsUnderlinePath = "Font." + FontInfo.IsUnderlineProperty.Name;
        private static readonly string FontIsMonospacedPath = "Font." + FontInfo.IsMonospacedProperty.Name;
        private static readonly string FontOrientationPath = "Font." + FontInfo.OrientationProperty.Name;
        private static readonly string FontAlignmentPath = "Font." + FontInfo.AlignmentProperty.Name;
        private static readonly string ShadowXPath = "Font." + FontInfo.ShadowOffsetXProperty.Name;
        private static readonly string ShadowYPath = "Font." + FontInfo.ShadowOffsetYProperty.Name;
        private static readonly string ShadowIsEnabledPath = "Font." + FontInfo.ShadowEffectIsEnabledProperty.Name;
        private static readonly string LineSpacePath = "Font." + FontInfo.LineSpaceProperty.Name;
        private static readonly string HorizontalScalePath = "Font." + FontInfo.HorizontalScalingProperty.Name;
        private static readonly string HorizontalScaleIsEnabledPath = "Font." + FontInfo.HorizontalScalingIsEnabledProperty.Name;
        private static readonly string WordSpacePath = "Font." + FontInfo.WordSpaceProperty.Name;

        /// <summary>
        /// One instance of each converter serves every binding created here, across all TextBlocks
        /// bound by this class.
        /// </summary>
        private static readonly BoolToFontWeightConverter BoolToFontWeightConverter = new BoolToFontWeightConverter();
        private static readonly BoolToFontStyleConverter BoolToFontStyleConverter = new BoolToFontStyleConverter();
        private static readonly HorizontalScaleToDoubleConverter HorizontalScaleToDoubleConverter = new HorizontalScaleToDoubleConverter();
        private static readonly BoolToTextDecorationsConverter BoolToTextDecorationsConverter = new BoolToTextDecorationsConverter();
        private static readonly FontAlignmentToTextAlignmentConverter FontAlignmentToTextAlignmentConverter = new FontAlignmentToTextAlignmentConverter();
        #endregion

        #region 方法
        /// <summary>
        /// 将文本Shape绑定到文本信息
        /// </summary>
        /// <param name="textBlock"></param>
        /// <param name="fontTextInfo"></param>
        public static void BindTextBlock(TextBlock textBlock, object fontTextInfo)
        {
            //检查参数合法性
            if (textBlock == null)
                throw new ArgumentNullException("textBlock");
            // Both checks run before any SetBinding, so a null argument leaves the TextBlock
            // untouched.
            if (fontTextInfo == null)
                throw new ArgumentNullException("fontTextInfo");

            // The three steps set disjoint sets of properties, so their order does not change the
            // result. Calling BindTextBlock again replaces each earlier binding on those
            // properties.
            BindTextContent(textBlock, fontTextInfo);
            BindFontSettings(textBlock, fontTextInfo);
            BindLayoutSettings(textBlock, fontTextInfo);
        }

        /// <summary>
        /// Text is bound OneWay, so a change to the TextBlock's Text is never written back to the
        /// source.
        /// </summary>
        private static void BindTextContent(TextBlock textBlock, object fontTextInfo)
        {
            //Text
            textBlock.SetBinding(TextBlock.TextProperty, CreateOneWayBinding("Text", fontTextInfo));
        }

        private static void BindFontSettings(TextBlock textBlock, object fontTextInfo)
        {
            // Used only for the horizontal scale, the one target that depends on two source
            // values.
            MultiBinding multiBinding;

            //Font
            textBlock.SetBinding(TextBlock.FontFamilyProperty, CreateBinding(FontFamilyPath, fontTextInfo));
            // TwoWay, so a value set on the TextBlock is written back into the source's Font
            // object as well as read from it.
            textBlock.SetBinding(TextBlock.FontSizeProperty, CreateBinding(FontSizePath, fontTextInfo));

            //Foreground
            textBlock.SetBinding(TextBlock.ForegroundProperty, CreateBinding(FontColorPath, fontTextInfo));

            // These four are TwoWay with a converter, so values flow to the TextBlock through
            // Convert and back to the source through ConvertBack.
            textBlock.SetBinding(TextBlock.FontWeightProperty, CreateBindingWithConverter(FontIsBoldPath, fontTextInfo, BoolToFontWeightConverter));
            textBlock.SetBinding(TextBlock.FontStyleProperty, CreateBindingWithConverter(FontIsItalicPath, fontTextInfo, BoolToFontStyleConverter));
            textBlock.SetBinding(TextBlock.TextDecorationsProperty, CreateBindingWithConverter(FontIsUnderlinePath, fontTextInfo, BoolToTextDecorationsConverter));
            textBlock.SetBinding(TextBlock.TextAlignmentProperty, CreateBindingWithConverter(FontAlignmentPath, fontTextInfo, FontAlignmentToTextAlignmentConverter));

            // Orientation is TwoWay like the font basics above. The spacing and monospace bindings
            // that follow are OneWay.
            textBlock.SetBinding(TextBlock.OrientationProperty, CreateBinding(FontOrientationPath, fontTextInfo));
            textBlock.SetBinding(TextBlock.IsMonospacedProperty, CreateOneWayBinding(FontIsMonospacedPath, fontTextInfo));
            textBlock.SetBinding(TextBlock.LineSpaceProperty, CreateOneWayBinding(LineSpacePath, fontTextInfo));
            textBlock.SetBinding(TextBlock.WordSpaceProperty, CreateOneWayBinding(WordSpacePath, fontTextInfo));

            // The converter gets the child values in the order they are added: the enabled flag
            // first, then the scale. Swapping the two Add calls would hand it the arguments
            // reversed.
            multiBinding = new MultiBinding();
            multiBinding.Converter = HorizontalScaleToDoubleConverter;
            multiBinding.Bindings.Add(CreateOneWayBinding(HorizontalScaleIsEnabledPath, fontTextInfo));
            multiBinding.Bindings.Add(CreateOneWayBinding(HorizontalScalePath, fontTextInfo));
            textBlock.SetBinding(TextBlock.HorizontalScaleProperty, multiBinding);

            //Shadow
            textBlock.SetBinding(ShapeShadow.UseShadowProperty, CreateOneWayBinding(ShadowIsEnabledPath, fontTextInfo));
            textBlock.SetBinding(ShapeShadow.ShadowColorProperty, CreateOneWayBinding(ShadowColorPath, fontTextInfo));
            textBlock.SetBinding(ShapeShadow.ShadowXProperty, CreateOneWayBinding(ShadowXPath, fontTextInfo));
            textBlock.SetBinding(ShapeShadow.ShadowYProperty, CreateOneWayBinding(ShadowYPath, fontTextInfo));
        }

        /// <summary>
        /// Unlike the font paths, these resolve against the source's root object rather than its
        /// Font sub-object.
        /// </summary>
        private static void BindLayoutSettings(TextBlock textBlock, object fontTextInfo)
        {
            //设置oa横向纵向排布方向和边距
            textBlock.SetBinding(FrameworkElement.MarginProperty, CreateBinding("Margin", fontTextInfo));
            textBlock.SetBinding(FrameworkElement.HorizontalAlignmentProperty, CreateBinding("HorizontalAlignment", fontTextInfo));
            textBlock.SetBinding(FrameworkElement.VerticalAlignmentProperty, CreateBinding("VerticalAlignment", fontTextInfo));
        }

        /// <summary>
        /// TwoWay in both directions. When a target change is pushed back is left to the target
        /// property's default update trigger.
        /// </summary>
        private static Binding CreateBinding(string propertyName, object source)
        {
            var binding = new Binding(propertyName);
            binding.Source = source;
            binding.Mode = BindingMode.TwoWay;
            return binding;
        }
        /// <summary>
        /// Same as CreateBinding plus a converter. A converter that does not support ConvertBack
        /// limits the binding to one direction in practice.
        /// </summary>
        private static Binding CreateBindingWithConverter(string propertyName, object source, IValueConverter converter)
        {
            var binding = new Binding(propertyName);
            binding.Source = source;
            binding.Mode = BindingMode.TwoWay;
            binding.Converter = converter;
            return binding;
        }
        /// <summary>
        /// Source-to-target only. Updates after the initial value arrive only if the source raises
        /// change notifications for the bound path.
        /// </summary>
        private static Binding CreateOneWayBinding(string propertyName, object source)
        {
            var binding = new Binding(propertyName);
            binding.Source = source;
            binding.Mode = BindingMode.OneWay;
            return binding;
        }
        #endregion
    }
}

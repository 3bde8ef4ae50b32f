/*
 * Binds a text element's text, font, spacing, scaling, shadow and layout to a font-and-text
 * description object through WPF data bindings. ApplyFontInfo is the entry point: it checks both
 * arguments, then three binders set bindings on the element. They use small helpers that build
 * one-way, two-way or converted bindings, each with the description object as its explicit source.
 * Paths and converters are built once in the static constructor and shared by every call.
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

namespace TextBlockFontBinding {
    static class FontTextBinder {
        #region Properties Name
        /// <summary>
        /// Binding paths into the source's Font member, filled in by the static constructor. The
        /// converter fields hold single instances that every binding made here reuses.
        /// </summary>
        static readonly string FontFamilyProperty;
        static readonly string FontSizeProperty;
        static readonly string FontColorProperty;
        static readonly string IsBoldProperty;
        static readonly IValueConverter BoolToFontWeightConverter;
        static readonly string IsItalicProperty;
        static readonly IValueConverter BoolToFontStyleConverter;
        static readonly string IsUnderlineProperty;
        static readonly IValueConverter BoolToTextDecorationsConverter;
        static readonly string AlignmentProperty;
        static readonly IValueConverter FontAlignmentToTextAlignmentConverter;
        static readonly string WordSpaceProperty;
        static readonly string LineSpaceProperty;
        static readonly string IsMonospacedProperty;
        static readonly string OrientationProperty;
        static readonly string HorizontalScalingIsEnabledProperty;
        static readonly string HorizontalScalingProperty;
        static readonly IMultiValueConverter HorizontalScaleToDoubleConverter;
        static readonly string ShadowEffectIsEnabledProperty;
        static readonly string ShadowOffsetXProperty;
        static readonly string ShadowOffsetYProperty;
        static readonly string ShadowColorProperty;
        #endregion
        /// <summary>
        /// Each path is "Font." plus the Name of the matching FontInfo property. If
        /// FontInfo.FontSizeProperty.Name were "FontSize", the path would be "Font.FontSize".
        /// </summary>
        static FontTextBinder() {
            FontFamilyProperty = "Font." + FontInfo.FontNameProperty.Name;
            FontSizeProperty = "Font." + FontInfo.FontSizeProperty.Name;
            FontColorProperty = "Font." + FontInfo.FontColorProperty.Name;
            IsBoldProperty = "Font." + FontInfo.IsBoldProperty.Name;
            BoolToFontWeightConverter = new BoolToFontWeightConverter();
            IsItalicProperty = "Font." + FontInfo.IsItalicProperty.Name;
            BoolToFontStyleConverter = new BoolToFontStyleConverter();
            IsUnderlineProperty = "Font." + FontInfo.IsUnderlineProperty.Name;
            BoolToTextDecorationsConverter = new BoolToTextDecorationsConverter();
            AlignmentProperty = "Font." + FontInfo.AlignmentProperty.Name;
            FontAlignmentToTextAlignmentConverter = new FontAlignmentToTextAlignmentConverter();
            WordSpaceProperty = "Font." + FontInfo.WordSpaceProperty.Name;
            LineSpaceProperty = "Font." + FontInfo.LineSpaceProperty.Name;
            IsMonospacedProperty = "Font." + FontInfo.IsMonospacedProperty.Name;
            OrientationProperty = "Font." + FontInfo.OrientationProperty.Name;
            HorizontalScalingIsEnabledProperty = "Font." + FontInfo.HorizontalScalingIsEnabledProperty.Name;
            HorizontalScalingProperty = "Font." + FontInfo.HorizontalScalingProperty.Name;
            HorizontalScaleToDoubleConverter = new HorizontalScaleToDoubleConverter();
            ShadowEffectIsEnabledProperty = "Font." + FontInfo.ShadowEffectIsEnabledProperty.Name;
            ShadowOffsetXProperty = "Font." + FontInfo.ShadowOffsetXProperty.Name;
            ShadowOffsetYProperty = "Font." + FontInfo.ShadowOffsetYProperty.Name;
            ShadowColorProperty = "Font." + FontInfo.ShadowColorProperty.Name;
        }

        /// <summary>
        /// fontTextInfo becomes the Source of every binding. It must expose Text, Margin,
        /// HorizontalAlignment, VerticalAlignment and a Font member carrying the FontInfo
        /// properties.
        /// </summary>
        public static void ApplyFontInfo(object textBlock, object fontTextInfo)
        {
            if (textBlock == null) throw new ArgumentNullException("textBlock");
            if (fontTextInfo == null)
                throw new ArgumentNullException("fontTextInfo");
            // This is a direct cast, so an argument that is not a FrameworkElement throws
            // InvalidCastException before any binding is set.
            var shape = (FrameworkElement)textBlock;
            // SetBinding replaces earlier bindings on the same properties, so calling again with
            // another source rebinds the element.
            BindText(shape, fontTextInfo);
            BindFont(shape, fontTextInfo);
            BindLayout(shape, fontTextInfo);
        }

        static void BindText(FrameworkElement shape, object fontTextInfo)
        {
            // Text is one-way, so a change made on the element is not written back.
            shape.SetBinding(TextBlock.TextProperty, ToOneWayBinding("Text", fontTextInfo));
        }

        static void BindFont(FrameworkElement shape, object fontTextInfo)
        {
            shape.SetBinding(TextBlock.FontFamilyProperty, ToTwoWayBinding(FontFamilyProperty, fontTextInfo));
            shape.SetBinding(TextBlock.FontSizeProperty, ToTwoWayBinding(FontSizeProperty, fontTextInfo));
            shape.SetBinding(TextBlock.ForegroundProperty, ToTwoWayBinding(FontColorProperty, fontTextInfo));
            // Bold, italic, underline and alignment pass through a converter in both directions.
            // An edit on the element reaches the source only as the converter's ConvertBack
            // result.
            shape.SetBinding(TextBlock.FontWeightProperty, ToTwoWayConvertedBinding(IsBoldProperty, fontTextInfo, BoolToFontWeightConverter));
            shape.SetBinding(TextBlock.FontStyleProperty, ToTwoWayConvertedBinding(IsItalicProperty, fontTextInfo, BoolToFontStyleConverter)); //Italic
            shape.SetBinding(TextBlock.TextDecorationsProperty, ToTwoWayConvertedBinding(IsUnderlineProperty, fontTextInfo, BoolToTextDecorationsConverter)); //Underline
            shape.SetBinding(TextBlock.TextAlignmentProperty, ToTwoWayConvertedBinding(AlignmentProperty, fontTextInfo, FontAlignmentToTextAlignmentConverter));
            shape.SetBinding(TextBlock.OrientationProperty, ToTwoWayBinding(OrientationProperty, fontTextInfo));
            // Monospacing and spacing are one-way, so the element never writes them back.
            shape.SetBinding(TextBlock.IsMonospacedProperty, ToOneWayBinding(IsMonospacedProperty, fontTextInfo));
            shape.SetBinding(TextBlock.LineSpaceProperty, ToOneWayBinding(LineSpaceProperty, fontTextInfo));
            shape.SetBinding(TextBlock.WordSpaceProperty, ToOneWayBinding(WordSpaceProperty, fontTextInfo));

            // The scale depends on two source values, so a MultiBinding hands both to the
            // converter. Values arrive in the order they are added: the enabled flag first, then
            // the scaling value.
            var binding = new MultiBinding();
            binding.Converter = HorizontalScaleToDoubleConverter;
            binding.Bindings.Add(ToOneWayBinding(HorizontalScalingIsEnabledProperty, fontTextInfo)); //bool
            binding.Bindings.Add(ToOneWayBinding(HorizontalScalingProperty, fontTextInfo)); //int
            shape.SetBinding(TextBlock.HorizontalScaleProperty, binding);

            // Shadow settings bind one-way to ShapeShadow's properties on this element.
            shape.SetBinding(ShapeShadow.UseShadowProperty, ToOneWayBinding(ShadowEffectIsEnabledProperty, fontTextInfo));
            shape.SetBinding(ShapeShadow.ShadowColorProperty, ToOneWayBinding(ShadowColorProperty, fontTextInfo));
            shape.SetBinding(ShapeShadow.ShadowXProperty, ToOneWayBinding(ShadowOffsetXProperty, fontTextInfo));
            shape.SetBinding(ShapeShadow.ShadowYProperty, ToOneWayBinding(ShadowOffsetYProperty, fontTextInfo));
        }

        /// <summary>
        /// Layout paths are read from the top level of configName, not from its Font member. They
        /// are two-way, so layout changes on the element reach the source.
        /// </summary>
        static void BindLayout(FrameworkElement textBlock, object configName)
        {
            textBlock.SetBinding(FrameworkElement.MarginProperty, ToTwoWayBinding("Margin", configName));
            textBlock.SetBinding(FrameworkElement.HorizontalAlignmentProperty, ToTwoWayBinding("HorizontalAlignment", configName));
            textBlock.SetBinding(FrameworkElement.VerticalAlignmentProperty, ToTwoWayBinding("VerticalAlignment", configName));
        }

        /// <summary>
        /// An explicit Source makes the binding ignore the element's DataContext. A path the source
        /// lacks gives a binding error, not an exception.
        /// </summary>
        static Binding ToTwoWayBinding(string pathProperty, object source)
        {
            var binding = new Binding(pathProperty);
            binding.Source = source;
            binding.Mode = BindingMode.TwoWay;
            return binding;
        }

        /// <summary>
        /// Like ToTwoWayBinding, but the converter is applied in both directions.
        /// </summary>
        static Binding ToTwoWayConvertedBinding(string pathProperty, object source, IValueConverter converter)
        {
            var binding = new Binding(pathProperty);
            binding.Source = source;
            binding.Mode = BindingMode.TwoWay;
            binding.Converter = converter;
            return binding;
        }

        /// <summary>
        /// Creates a new Binding on each call, and only source changes flow to the element.
        /// </summary>
        static Binding ToOneWayBinding(string pathProperty, object source)
        {
            var binding = new Binding(pathProperty);
            binding.Source = source;
            binding.Mode = BindingMode.OneWay;
            return binding;
        }
    }
}

/*
 * Binds a TextBlock's text, font and layout properties to a source object using data bindings.
 * ApplyFontSettings first checks both arguments for null, then runs three binders in turn. Each
 * binder builds Binding objects through shared helpers that set Source explicitly, so the
 * TextBlock's DataContext plays no part. Font name, size, color, weight, style, underline, text
 * alignment, orientation and layout alignment bind two-way. Text, spacing, monospacing, horizontal
 * scale and shadow settings bind one-way.
 */
using System;
using System.Windows;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Converters;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.HMI.Controls.Converters;
using FenviDor.Hmi.Font;
using FenviDor.Models.HMI;
using FenviDor.Models.HMI.Converters;

namespace TextBlockFontBinding
{
    internal static class FontInfoExtensions
    {
        /// <summary>
        /// Each path is "Font." followed by the Name of the matching FontInfo property field, so it
        /// resolves against the source's Font member. For example, a Name of "FontSize" gives the
        /// path "Font.FontSize". The source must expose a Font member for any of these paths to
        /// resolve.
        /// </summary>
        private static readonly string FontNameProprtyPath = $"Font.{FontInfo.FontNameProperty.Name}";
        private static readonly string FontSizeProprtyPath = $"Font.{FontInfo.FontSizeProperty.Name}";
        private static readonly string IsBoldPropertyPath = $"Font.{FontInfo.IsBoldProperty.Name}";
        private static readonly string IsItalicProperyPath = $"Font.{FontInfo.IsItalicProperty.Name}";
        private static readonly string FontColorProperyPath = $"Font.{FontInfo.FontColorProperty.Name}";
        private static readonly string OrientationProperyPath = $"Font.{FontInfo.OrientationProperty.Name}";
        private static readonly string AlignmentProperyPath = $"Font.{FontInfo.AlignmentProperty.Name}";
        private static readonly string ShadowEnabledProperyPath = $"Font.{FontInfo.ShadowEffectIsEnabledProperty.Name}";
        private static readonly string ShadowColorProperyPath = $"Font.{FontInfo.ShadowColorProperty.Name}";
        private static readonly string ShadowOffsetXProperyPath = $"Font.{FontInfo.ShadowOffsetXProperty.Name}";
        private static readonly string ShadowOffsetYProperyPath = $"Font.{FontInfo.ShadowOffsetYProperty.Name}";
        private static readonly string HorizontalScalingProperyPath = $"Font.{FontInfo.HorizontalScalingProperty.Name}";
        private static readonly string HorizontalScalingIsEnabledProperyPath = $"Font.{FontInfo.HorizontalScalingIsEnabledProperty.Name}";
        private static readonly string WordSpaceProperyPath = $"Font.{FontInfo.WordSpaceProperty.Name}";
        private static readonly string LineSpaceProperyPath = $"Font.{FontInfo.LineSpaceProperty.Name}";
        private static readonly string IsMonospacedProperyPath = $"Font.{FontInfo.IsMonospacedProperty.Name}";
        private static readonly string IsUnderlineProperyPath = $"Font.{FontInfo.IsUnderlineProperty.Name}";

        /// <summary>
        /// One converter instance of each kind is shared by every binding this class creates,
        /// across all text blocks, so a converter must keep no per-binding state.
        /// </summary>
        private static readonly BoolToFontWeightConverter BoolToFontWeightConverter = new BoolToFontWeightConverter();
        private static readonly BoolToFontStyleConverter BoolToFontStyleConverter = new BoolToFontStyleConverter();
        private static readonly HorizontalScaleToDoubleConverter HorizontalScaleToDoubleConverter = new HorizontalScaleToDoubleConverter();
        private static readonly BoolToTextDecorationsConverter BoolToTextDecorationsConverter = new BoolToTextDecorationsConverter();
        private static readonly FontAlignmentToTextAlignmentConverter FontAlignmentToTextAlignmentConverter = new FontAlignmentToTextAlignmentConverter();

        /// <summary>
        /// The source is typed as object and is never checked for the expected members. Paths that
        /// do not resolve leave the matching target property without a bound value instead of
        /// failing here.
        /// </summary>
        public static void ApplyFontSettings(this TextBlock textBlock, object fontTextInfo)
        {
            if (textBlock == null)
                throw new ArgumentNullException("textBlock");

            if (fontTextInfo == null)
                throw new ArgumentNullException("fontTextInfo");

            BindText(textBlock, fontTextInfo);
            BindTextFormat(textBlock, fontTextInfo);
            BindAlignment(textBlock, fontTextInfo);
        }

        private static void BindText(TextBlock textBlock, object fontTextInfo)
        {
            // "Text" is read from the source object itself, not from Font. It is one-way, so
            // changes made on the TextBlock are never written back.
            textBlock.SetBinding(TextBlock.TextProperty, GetOneWayBinding("Text", fontTextInfo));
        }

        private static void BindTextFormat(TextBlock textBlock, object fontTextInfo)
        {
            textBlock.SetBinding(TextBlock.FontFamilyProperty, GetBinding(FontNameProprtyPath, fontTextInfo));
            textBlock.SetBinding(TextBlock.FontSizeProperty, GetBinding(FontSizeProprtyPath, fontTextInfo));
            textBlock.SetBinding(TextBlock.ForegroundProperty, GetBinding(FontColorProperyPath, fontTextInfo));

            // The source's boolean and alignment values become the target's value types through
            // converters. Because these bindings are two-way, each converter also runs in the
            // target-to-source direction whenever the target value changes.
            textBlock.SetBinding(TextBlock.FontWeightProperty, GetBinding(IsBoldPropertyPath, fontTextInfo, BoolToFontWeightConverter));
            textBlock.SetBinding(TextBlock.FontStyleProperty, GetBinding(IsItalicProperyPath, fontTextInfo, BoolToFontStyleConverter));
            textBlock.SetBinding(TextBlock.TextDecorationsProperty, GetBinding(IsUnderlineProperyPath, fontTextInfo, BoolToTextDecorationsConverter));
            textBlock.SetBinding(TextBlock.TextAlignmentProperty, GetBinding(AlignmentProperyPath, fontTextInfo, FontAlignmentToTextAlignmentConverter));

            textBlock.SetBinding(TextBlock.OrientationProperty, GetBinding(OrientationProperyPath, fontTextInfo));

            // These bindings are one-way: the source updates the TextBlock, but values set on the
            // TextBlock do not reach the source.
            textBlock.SetBinding(TextBlock.IsMonospacedProperty, GetOneWayBinding(IsMonospacedProperyPath, fontTextInfo));
            textBlock.SetBinding(TextBlock.LineSpaceProperty, GetOneWayBinding(LineSpaceProperyPath, fontTextInfo));
            textBlock.SetBinding(TextBlock.WordSpaceProperty, GetOneWayBinding(WordSpaceProperyPath, fontTextInfo));

            // The horizontal scale depends on two source values. The converter receives them in
            // the order they are added: the enable flag first, then the scaling value. Swapping
            // the two Add calls changes which value the converter sees at each index.
            var multiBinding = new MultiBinding();
            multiBinding.Converter = HorizontalScaleToDoubleConverter;
            multiBinding.Bindings.Add(GetOneWayBinding(HorizontalScalingIsEnabledProperyPath, fontTextInfo));
            multiBinding.Bindings.Add(GetOneWayBinding(HorizontalScalingProperyPath, fontTextInfo));
            textBlock.SetBinding(TextBlock.HorizontalScaleProperty, multiBinding);

            // Shadow settings are bound to ShapeShadow properties set on the TextBlock, all
            // one-way from the source's Font member.
            textBlock.SetBinding(ShapeShadow.UseShadowProperty, GetOneWayBinding(ShadowEnabledProperyPath, fontTextInfo));
            textBlock.SetBinding(ShapeShadow.ShadowColorProperty, GetOneWayBinding(ShadowColorProperyPath, fontTextInfo));
            textBlock.SetBinding(ShapeShadow.ShadowXProperty, GetOneWayBinding(ShadowOffsetXProperyPath, fontTextInfo));
            textBlock.SetBinding(ShapeShadow.ShadowYProperty, GetOneWayBinding(ShadowOffsetYProperyPath, fontTextInfo));
        }

        private static void BindAlignment(TextBlock textBlock, object fontTextInfo)
        {
            // These paths resolve on the source object itself rather than under Font, and they
            // bind two-way. Layout changes made on the TextBlock therefore flow back to the
            // source.
            textBlock.SetBinding(FrameworkElement.HorizontalAlignmentProperty, GetBinding("HorizontalAlignment", fontTextInfo));
            textBlock.SetBinding(FrameworkElement.VerticalAlignmentProperty, GetBinding("VerticalAlignment", fontTextInfo));
            textBlock.SetBinding(FrameworkElement.MarginProperty, GetBinding("Margin", fontTextInfo));
        }

        #region Helpers

        private static Binding GetBinding(string path, object source)
        {
            var b = new Binding(path) { Source = source, Mode = BindingMode.TwoWay };

            return b;
        }

        /// <summary>
        /// The converter is cast directly, so passing an object that is not an IValueConverter
        /// throws InvalidCastException here, before any binding is set.
        /// </summary>
        private static Binding GetBinding(string path, object source, object converter)
        {
            var b = new Binding(path) { Source = source, Mode = BindingMode.TwoWay };
            b.Converter = (IValueConverter)converter;

            return b;
        }

        /// <summary>
        /// OneWay: changes to the source update the target, and the target is never pushed back to
        /// the source.
        /// </summary>
        private static Binding GetOneWayBinding(string path, object source)
        {
            var b = new Binding(path) { Source = source, Mode = BindingMode.OneWay };

            return b;
        }
        #endregion
    }
}

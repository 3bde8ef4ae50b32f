/*
 * Binds a text element's dependency properties to a source object so the element follows the
 * source's text, the settings of its nested Font object and its layout values. ApplyFontInfo
 * checks both arguments, then sets three groups of bindings in order: text, font, then layout.
 * Paths into Font are built once from FontInfo's registered property names, and the converters are
 * single shared instances. Font name, size, color, bold, italic, underline, alignment, orientation
 * and the layout values bind two-way, while text, monospacing, spacing, horizontal scaling and
 * shadow settings flow from source to element only.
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
    internal static class FontTextBinder
    {
        /// <summary>
        /// Each path joins "Font." to a registered property name, so a property named FontSize
        /// gives "Font.FontSize" and the binding reads that value from the source's Font object.
        /// Taking the name from the registered property keeps the path in step if the property is
        /// renamed.
        /// </summary>
        private static readonly object FontNamePropertyExpr = "Font." + FontInfo.FontNameProperty.Name;
        private static readonly object FontSizePropertyExpr = "Font." + FontInfo.FontSizeProperty.Name;
        private static readonly object FontColorPropertyExpr = "Font." + FontInfo.FontColorProperty.Name;
        private static readonly object IsBoldPropertyExpr = "Font." + FontInfo.IsBoldProperty.Name;
        private static readonly object IsItalicPropertyExpr = "Font." + FontInfo.IsItalicProperty.Name;
        private static readonly object IsUnderlinePropertyExpr = "Font." + FontInfo.IsUnderlineProperty.Name;
        private static readonly object HorizontalScalingIsEnabledPropertyExpr = "Font." + FontInfo.HorizontalScalingIsEnabledProperty.Name;
        private static readonly object ShadowEffectIsEnabledPropertyExpr = "Font." + FontInfo.ShadowEffectIsEnabledProperty.Name;
        private static readonly object ShadowOffsetXPropertyExpr = "Font." + FontInfo.ShadowOffsetXProperty.Name;
        private static readonly object ShadowOffsetYPropertyExpr = "Font." + FontInfo.ShadowOffsetYProperty.Name;
        private static readonly object AlignmentPropertyExpr = "Font." + FontInfo.AlignmentProperty.Name;
        private static readonly object LineSpacePropertyExpr = "Font." + FontInfo.LineSpaceProperty.Name;
        private static readonly object WordSpacePropertyExpr = "Font." + FontInfo.WordSpaceProperty.Name;
        private static readonly object ShadowColorPropertyExpr = "Font." + FontInfo.ShadowColorProperty.Name;
        private static readonly object HorizontalScalingPropertyExpr = "Font." + FontInfo.HorizontalScalingProperty.Name;
        private static readonly object OrientationPropertyExpr = "Font." + FontInfo.OrientationProperty.Name;
        private static readonly object IsMonospacedPropertyExpr = "Font." + FontInfo.IsMonospacedProperty.Name;

        /// <summary>
        /// Each converter is created once and shared by every binding from every call. They are
        /// stored as object and cast only when a binding is built, so a converter of the wrong type
        /// fails there rather than here.
        /// </summary>
        private static readonly object BoolToFontWeightConverter = new BoolToFontWeightConverter();
        private static readonly object BoolToFontStyleConverter = new BoolToFontStyleConverter();
        /// <summary>
        /// Cast to IMultiValueConverter, not IValueConverter, because it combines two source values
        /// for one target property.
        /// </summary>
        private static readonly object HorizontalScaleToDoubleConverter = new HorizontalScaleToDoubleConverter();
        private static readonly object BoolToTextDecorationsConverter = new BoolToTextDecorationsConverter();
        private static readonly object FontAlignmentToTextAlignmentConverter = new FontAlignmentToTextAlignmentConverter();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ApplyFontInfo(object textBlock, object fontTextInfo)
        {
            // Both checks run before any binding is set, so a null argument leaves the element
            // unchanged.
            if (textBlock == null)
            {
                throw new ArgumentNullException("textBlock");
            }

            if (fontTextInfo == null)
            {
                throw new ArgumentNullException("fontTextInfo");
            }

            // SetBinding replaces any earlier binding on the same property, so calling
            // ApplyFontInfo again with another source rebinds the element rather than adding to
            // it.
            SetNormalTextInfoBindings(textBlock, fontTextInfo);
            SetFontInfoBindings(textBlock, fontTextInfo);
            SetLayoutBindings(textBlock, fontTextInfo);
        }

        /// <summary>
        /// The element must be a FrameworkElement, or the cast throws InvalidCastException. Text is
        /// one-way, so a change made on the element never reaches the source's Text.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void SetNormalTextInfoBindings(object element, object source)
        {
            ((FrameworkElement)element).SetBinding(TextBlock.TextProperty, CreateOneWayBinding("Text", source));
        }

        /// <summary>
        /// Every binding here, including the shadow properties, uses the same source object, so
        /// they all read from one Font object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void SetFontInfoBindings(object element, object source)
        {
            ((FrameworkElement)element).SetBinding(TextBlock.FontFamilyProperty, CreateSimpleBinding(FontNamePropertyExpr, source));
            ((FrameworkElement)element).SetBinding(TextBlock.FontSizeProperty, CreateSimpleBinding(FontSizePropertyExpr, source));
            ((FrameworkElement)element).SetBinding(TextBlock.ForegroundProperty, CreateSimpleBinding(FontColorPropertyExpr, source));
            ((FrameworkElement)element).SetBinding(TextBlock.FontWeightProperty, CreateSimpleBinding(IsBoldPropertyExpr, source, BoolToFontWeightConverter));
            ((FrameworkElement)element).SetBinding(TextBlock.FontStyleProperty, CreateSimpleBinding(IsItalicPropertyExpr, source, BoolToFontStyleConverter));
            ((FrameworkElement)element).SetBinding(TextBlock.TextDecorationsProperty, CreateSimpleBinding(IsUnderlinePropertyExpr, source, BoolToTextDecorationsConverter));
            ((FrameworkElement)element).SetBinding(TextBlock.TextAlignmentProperty, CreateSimpleBinding(AlignmentPropertyExpr, source, FontAlignmentToTextAlignmentConverter));
            ((FrameworkElement)element).SetBinding(TextBlock.OrientationProperty, CreateSimpleBinding(OrientationPropertyExpr, source));
            ((FrameworkElement)element).SetBinding(TextBlock.IsMonospacedProperty, CreateOneWayBinding(IsMonospacedPropertyExpr, source));
            ((FrameworkElement)element).SetBinding(TextBlock.LineSpaceProperty, CreateOneWayBinding(LineSpacePropertyExpr, source));
            ((FrameworkElement)element).SetBinding(TextBlock.WordSpaceProperty, CreateOneWayBinding(WordSpacePropertyExpr, source));

            // The horizontal scale needs both the enable flag and the scaling amount. The
            // MultiBinding passes them to the converter in the order they are added, flag first as
            // values[0] and amount as values[1], and recalculates whenever either of them changes.
            var multiBinding = new MultiBinding();
            multiBinding.Converter = (IMultiValueConverter)HorizontalScaleToDoubleConverter;
            multiBinding.Bindings.Add(CreateOneWayBinding(HorizontalScalingIsEnabledPropertyExpr, source));
            multiBinding.Bindings.Add(CreateOneWayBinding(HorizontalScalingPropertyExpr, source));
            ((FrameworkElement)element).SetBinding(TextBlock.HorizontalScaleProperty, multiBinding);

            ((FrameworkElement)element).SetBinding(ShapeShadow.UseShadowProperty, CreateOneWayBinding(ShadowEffectIsEnabledPropertyExpr, source));
            ((FrameworkElement)element).SetBinding(ShapeShadow.ShadowColorProperty, CreateOneWayBinding(ShadowColorPropertyExpr, source));
            ((FrameworkElement)element).SetBinding(ShapeShadow.ShadowXProperty, CreateOneWayBinding(ShadowOffsetXPropertyExpr, source));
            ((FrameworkElement)element).SetBinding(ShapeShadow.ShadowYProperty, CreateOneWayBinding(ShadowOffsetYPropertyExpr, source));
        }

        /// <summary>
        /// These paths name properties on the source itself, not on its Font object. They bind
        /// two-way, so margin and alignment changes made on the element are written back to the
        /// source.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void SetLayoutBindings(object element, object source)
        {
            ((FrameworkElement)element).SetBinding(FrameworkElement.MarginProperty, CreateSimpleBinding("Margin", source));
            ((FrameworkElement)element).SetBinding(FrameworkElement.HorizontalAlignmentProperty, CreateSimpleBinding("HorizontalAlignment", source));
            ((FrameworkElement)element).SetBinding(FrameworkElement.VerticalAlignmentProperty, CreateSimpleBinding("VerticalAlignment", source));
        }

        /// <summary>
        /// Two-way with no converter, so the value passes unchanged in both directions and the
        /// source and target types must match or be convertible by the binding itself.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Binding CreateSimpleBinding(object path, object source)
        {
            var binding = new Binding((string)path);
            binding.Source = source;
            binding.Mode = BindingMode.TwoWay;
            return binding;
        }

        /// <summary>
        /// The converter's Convert maps source to element, for example a bold flag to a font
        /// weight, and its ConvertBack is used when a change on the element is written back to the
        /// source.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Binding CreateSimpleBinding(object path, object source, object converter)
        {
            var binding = new Binding((string)path);
            binding.Source = source;
            binding.Mode = BindingMode.TwoWay;
            binding.Converter = (IValueConverter)converter;
            return binding;
        }

        /// <summary>
        /// One-way: changes on the source update the element, but a value set on the element is
        /// never written back to the source.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Binding CreateOneWayBinding(object path, object source)
        {
            var binding = new Binding((string)path);
            binding.Source = source;
            binding.Mode = BindingMode.OneWay;
            return binding;
        }
    }
}

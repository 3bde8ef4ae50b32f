/*
 * Ties a FontParameter's dependency properties to a font source through one-way WPF data bindings,
 * so that later edits to the source show up on the FontParameter. One overload reads from a
 * NewFontData tree, with core values on the object itself, advanced values on its Advanced object
 * and shadow values on Advanced.Shadow. The other reads every value from a single flat FontInfo.
 * Each binding path is the Name of the source's dependency property. Calling SetBinding again on
 * the same target property replaces the earlier binding, so a later Bind call re-points the
 * target.
 */
using System;
using System.Windows.Data;

using FenviDor.Hmi.Models.Font;
using FenviDor.Models.HMI;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders
{
    /// <summary>
    /// Holds no state: all bindings live on the FontParameter passed in, and later Bind calls
    /// overwrite them property by property.
    /// </summary>
    public static class FontParameterBinder
    {
        /// <summary>
        /// Binds sixteen FontParameter properties: eight from NewFontData, five from Advanced and
        /// three from Advanced.Shadow. It does not bind IsUnderline or Orientation. After a Bind
        /// with a FontInfo, those two keep their FontInfo bindings and the other sixteen switch to
        /// the NewFontData tree.
        /// </summary>
        public static void Bind(FontParameter fontParameter, NewFontData newFontData)
        {
            // Both null checks run before any SetBinding call, so a null argument leaves the
            // FontParameter's existing bindings untouched.
            if (fontParameter == null)
                throw new ArgumentNullException("fontParameter");
            if (newFontData == null)
                throw new ArgumentNullException("newFontData");

            // OneWay copies source changes into the FontParameter and never writes back. Setting a
            // FontParameter property locally afterwards replaces that property's binding, so the
            // property stops following the source.
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.FontTypeProperty,
                new Binding(NewFontData.FontTypeProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData }
            );

            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.IsMonospacedProperty,
                new Binding(NewFontData.IsMonospacedProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData }
            );

            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.FontNameProperty,
                new Binding(NewFontData.FontNameProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData }
            );

            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.FontSizeProperty,
                new Binding(NewFontData.FontSizeProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData }
            );

            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.IsBoldProperty,
                new Binding(NewFontData.IsBoldProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData }
            );

            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.IsItalicProperty,
                new Binding(NewFontData.IsItalicProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData }
            );

            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.FontColorProperty,
                new Binding(NewFontData.FontColorProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData }
            );

            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.AlignmentProperty,
                new Binding(NewFontData.AlignmentProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData }
            );

            // Source takes the Advanced object that exists at this moment. If NewFontData later
            // gets a different Advanced instance, these five bindings still read from the old one.
            // The property names differ between the two sides: UseHorizontalScaling feeds
            // HorizontalScalingIsEnabled.
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.HorizontalScalingIsEnabledProperty,
                new Binding(NewFontAdvancedSettingsData.UseHorizontalScalingProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData.Advanced }
            );

            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.HorizontalScalingProperty,
                new Binding(NewFontAdvancedSettingsData.HorizontalScalingProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData.Advanced }
            );

            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.LineSpaceProperty,
                new Binding(NewFontAdvancedSettingsData.LineSpaceProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData.Advanced }
            );

            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.WordSpaceProperty,
                new Binding(NewFontAdvancedSettingsData.WordSpaceProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData.Advanced }
            );

            // UseShadow on the advanced settings drives ShadowEffectIsEnabled. The three bindings
            // that follow read the shadow's colour and offsets from a separate object.
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.ShadowEffectIsEnabledProperty,
                new Binding(NewFontAdvancedSettingsData.UseShadowProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData.Advanced }
            );

            // Advanced must be non-null here because its Shadow is read. If Advanced were null,
            // this line would throw after the thirteen bindings above are already in place,
            // leaving the FontParameter partly re-bound. As with Advanced, the Shadow instance is
            // captured when this line runs.
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.ShadowColorProperty,
                new Binding(NewFontShadowSettingsData.ShadowColorProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData.Advanced.Shadow }
            );

            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.ShadowOffsetXProperty,
                new Binding(NewFontShadowSettingsData.ShadowOffsetXProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData.Advanced.Shadow }
            );

            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.ShadowOffsetYProperty,
                new Binding(NewFontShadowSettingsData.ShadowOffsetYProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData.Advanced.Shadow }
            );
        }

        /// <summary>
        /// Binds eighteen FontParameter properties, all from the one FontInfo. That is the sixteen
        /// bound by the NewFontData overload plus IsUnderline and Orientation. Because every source
        /// is the same object, replacing the FontInfo needs only one new Bind call to move every
        /// binding.
        /// </summary>
        public static void Bind(FontParameter fontParameter, FontInfo fontInfo)
        {
            if (fontParameter == null)
                throw new ArgumentNullException("fontParameter");
            // After both checks pass, every binding below uses fontInfo directly with no nested
            // member reads, so this overload has no null precondition beyond the two arguments.
            if (fontInfo == null)
                throw new ArgumentNullException("fontInfo");

            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.FontTypeProperty,
                new Binding(FontInfo.FontTypeProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo }
            );

            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.IsMonospacedProperty,
                new Binding(FontInfo.IsMonospacedProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo }
            );

            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.FontNameProperty,
                new Binding(FontInfo.FontNameProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo }
            );

            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.FontSizeProperty,
                new Binding(FontInfo.FontSizeProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo }
            );

            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.IsBoldProperty,
                new Binding(FontInfo.IsBoldProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo }
            );

            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.IsItalicProperty,
                new Binding(FontInfo.IsItalicProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo }
            );

            // IsUnderline is bound only in this overload. If Bind is later called with a
            // NewFontData, this binding and the Orientation binding stay attached to this
            // FontInfo.
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.IsUnderlineProperty,
                new Binding(FontInfo.IsUnderlineProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo }
            );

            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.FontColorProperty,
                new Binding(FontInfo.FontColorProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo }
            );

            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.AlignmentProperty,
                new Binding(FontInfo.AlignmentProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo }
            );

            // Here the source property names match the target names one for one. In the
            // NewFontData overload the enable flags come from differently named Use properties.
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.HorizontalScalingIsEnabledProperty,
                new Binding(FontInfo.HorizontalScalingIsEnabledProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo }
            );

            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.HorizontalScalingProperty,
                new Binding(FontInfo.HorizontalScalingProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo }
            );

            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.LineSpaceProperty,
                new Binding(FontInfo.LineSpaceProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo }
            );

            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.WordSpaceProperty,
                new Binding(FontInfo.WordSpaceProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo }
            );

            // Orientation has no counterpart in the NewFontData overload. A FontParameter first
            // bound here keeps following this FontInfo's orientation even after a later
            // NewFontData Bind.
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.OrientationProperty,
                new Binding(FontInfo.OrientationProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo }
            );

            // The shadow flag, colour and offsets all come from fontInfo itself rather than from a
            // nested shadow object. A single FontInfo change notification therefore reaches the
            // shadow properties directly.
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.ShadowEffectIsEnabledProperty,
                new Binding(FontInfo.ShadowEffectIsEnabledProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo }
            );

            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.ShadowColorProperty,
                new Binding(FontInfo.ShadowColorProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo }
            );

            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.ShadowOffsetXProperty,
                new Binding(FontInfo.ShadowOffsetXProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo }
            );

            // This is the last of the eighteen bindings. The method adds no binding beyond those
            // listed and returns without checking or reading the bound values.
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.ShadowOffsetYProperty,
                new Binding(FontInfo.ShadowOffsetYProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo }
            );
        }
    }
}

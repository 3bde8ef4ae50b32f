/*
 * Ties a FontParameter to a font source through WPF one-way data bindings, so that later changes
 * on the source flow into the parameter and nothing flows back. There are two Bind overloads. One
 * reads from a NewFontData together with its nested Advanced and Advanced.Shadow objects. The
 * other reads from a single flat FontInfo. Each overload sets one binding per target property, and
 * SetBinding on a property that is already bound replaces the old binding, so calling Bind again
 * moves the parameter onto the new source. Binding paths come from each source property's Name, so
 * a renamed source property keeps its path in step.
 */
using System;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Models.Font;
using FenviDor.Models.HMI;
using Csla;
using Csla.Rules;

namespace FenviDor.GraphicsDesigner.Binders
{
    /// <summary>
    /// Fontを監視して，FontParameterを変更する。
    /// </summary>
    public static class FontParameterBinder
    {
        /// <summary>
        /// 新しいフォント情報からフォントパラメータをバインドする。
        /// </summary>
        public static void Bind(FontParameter fontParameter, NewFontData newFontData)
        {
            // Both arguments are checked before any SetBinding call, so a null argument throws and
            // leaves the parameter's existing bindings untouched.
            if (fontParameter == null)
            {
                throw new ArgumentNullException("fontParameter");
            }

            if (newFontData == null)
            {
                throw new ArgumentNullException("newFontData");
            }

            // The path is the registered name of the source property, and Source is set
            // explicitly, so the target's DataContext plays no part. OneWay pushes values from
            // source to target only. If code later writes a value directly to the bound
            // FontParameter property, WPF drops this binding.
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.FontTypeProperty,
                new Binding(NewFontData.FontTypeProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData });
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.FontNameProperty,
                new Binding(NewFontData.FontNameProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData });
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.FontSizeProperty,
                new Binding(NewFontData.FontSizeProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData });
            BindingOperations.SetBinding(
                fontParameter, 
                FontParameter.IsBoldProperty,
                new Binding(NewFontData.IsBoldProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData });
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.IsItalicProperty,
                new Binding(NewFontData.IsItalicProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData });
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.FontColorProperty,
                new Binding(NewFontData.FontColorProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData });
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.AlignmentProperty,
                new Binding(NewFontData.AlignmentProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData });
            // This overload sets no binding on OrientationProperty or IsUnderlineProperty. Those
            // two properties keep whatever value or binding they already had, including any
            // binding left by an earlier FontInfo call.
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.IsMonospacedProperty,
                new Binding(NewFontData.IsMonospacedProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData });
            // From here on the source is the object that newFontData.Advanced returns at call
            // time. If Advanced is later replaced with a different instance, these bindings still
            // follow the old one.
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.LineSpaceProperty,
                new Binding(NewFontAdvancedSettingsData.LineSpaceProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData.Advanced });
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.WordSpaceProperty,
                new Binding(NewFontAdvancedSettingsData.WordSpaceProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData.Advanced });
            // The source and target names differ here: the source's UseHorizontalScaling drives
            // the target's HorizontalScalingIsEnabled. Likewise, UseShadow further down drives
            // ShadowEffectIsEnabled.
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.HorizontalScalingIsEnabledProperty,
                new Binding(NewFontAdvancedSettingsData.UseHorizontalScalingProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData.Advanced });
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.HorizontalScalingProperty,
                new Binding(NewFontAdvancedSettingsData.HorizontalScalingProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData.Advanced });
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.ShadowEffectIsEnabledProperty,
                new Binding(NewFontAdvancedSettingsData.UseShadowProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData.Advanced });
            // Shadow is read through Advanced at call time. If Advanced is null, this access
            // throws a NullReferenceException, and by then the bindings above are already in
            // place. Like Advanced, a Shadow object that is replaced later is not followed.
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.ShadowColorProperty,
                new Binding(NewFontShadowSettingsData.ShadowColorProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData.Advanced.Shadow });
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.ShadowOffsetXProperty,
                new Binding(NewFontShadowSettingsData.ShadowOffsetXProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData.Advanced.Shadow });
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.ShadowOffsetYProperty,
                new Binding(NewFontShadowSettingsData.ShadowOffsetYProperty.Name) { Mode = BindingMode.OneWay, Source = newFontData.Advanced.Shadow });
        }

        /// <summary>
        /// フォント情報からフォントパラメータをバインドする。
        /// </summary>
        public static void Bind(FontParameter fontParameter, FontInfo fontInfo)
        {
            // These checks match the other overload: both arguments are validated before any
            // binding is set.
            if (fontParameter == null)
            {
                throw new ArgumentNullException("fontParameter");
            }

            if (fontInfo == null)
            {
                throw new ArgumentNullException("fontInfo");
            }

            // Every binding in this overload uses the same fontInfo object as its Source, so each
            // path is a single property name with no nesting. Replacing one FontInfo with another
            // means calling this method again.
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.FontTypeProperty,
                new Binding(FontInfo.FontTypeProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo });
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.FontNameProperty,
                new Binding(FontInfo.FontNameProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo });
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.FontSizeProperty,
                new Binding(FontInfo.FontSizeProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo });
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.IsBoldProperty,
                new Binding(FontInfo.IsBoldProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo });
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.IsItalicProperty,
                new Binding(FontInfo.IsItalicProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo });
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.FontColorProperty,
                new Binding(FontInfo.FontColorProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo });
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.AlignmentProperty,
                new Binding(FontInfo.AlignmentProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo });
            // Orientation is bound only in this overload. After a NewFontData bind, this property
            // keeps its value from this binding or from before.
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.OrientationProperty,
                new Binding(FontInfo.OrientationProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo });
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.IsMonospacedProperty,
                new Binding(FontInfo.IsMonospacedProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo });
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.LineSpaceProperty,
                new Binding(FontInfo.LineSpaceProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo });
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.WordSpaceProperty,
                new Binding(FontInfo.WordSpaceProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo });
            // IsUnderline is also bound only here, and is treated the same way as Orientation
            // after a NewFontData bind.
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.IsUnderlineProperty,
                new Binding(FontInfo.IsUnderlineProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo });
            // The enable flag and its value are bound separately, so each one updates on its own
            // source change. A consumer that reads HorizontalScaling has to check
            // HorizontalScalingIsEnabled itself.
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.HorizontalScalingIsEnabledProperty,
                new Binding(FontInfo.HorizontalScalingIsEnabledProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo });
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.HorizontalScalingProperty,
                new Binding(FontInfo.HorizontalScalingProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo });
            // The shadow flag, colour and both offsets are four independent bindings. While the
            // source changes them one at a time, the target can briefly hold a mix of old and new
            // shadow values.
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.ShadowEffectIsEnabledProperty,
                new Binding(FontInfo.ShadowEffectIsEnabledProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo });
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.ShadowColorProperty,
                new Binding(FontInfo.ShadowColorProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo });
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.ShadowOffsetXProperty,
                new Binding(FontInfo.ShadowOffsetXProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo });
            // This is the last binding. The method returns nothing, and the bindings stay alive on
            // fontParameter until they are cleared or replaced.
            BindingOperations.SetBinding(
                fontParameter,
                FontParameter.ShadowOffsetYProperty,
                new Binding(FontInfo.ShadowOffsetYProperty.Name) { Mode = BindingMode.OneWay, Source = fontInfo });
        }
    }
}

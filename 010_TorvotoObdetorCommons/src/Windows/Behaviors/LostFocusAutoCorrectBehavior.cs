/*
 * Puts a control back to a given value when it loses focus while in a validation error state.
 * Setting a non-null DefaultValue on a UIElement adds a LostFocus handler. At focus loss, if the
 * element has errors, the dependency property named by TargetProperty is set to DefaultValue. Both
 * attached properties must be set on the same element, because the handler reads them from the
 * element it was added to.
 */
#region

using System.Windows;
using System.Windows.Controls;

#endregion

namespace Torvoto.Obdetor.Commons.Windows.Behaviors
{
    /// <summary>
    ///     目标组件自动修正目标属性到默认值(在控件处于错误状态时）
    /// </summary>
    /// <remarks>
    ///     在ConvertBack弹出错误时会修改DataContext中受影响属性的值，该值此时并不是组件的值，所以会不符合定义
    /// </remarks>
    public class LostFocusAutoCorrectBehavior
    {
        public static readonly DependencyProperty DefaultValueProperty = DependencyProperty.RegisterAttached(
            "DefaultValue",
            typeof(object),
            typeof(LostFocusAutoCorrectBehavior),
            new UIPropertyMetadata(null, OnDefaultValueChanged));

        public static readonly DependencyProperty TargetPropertyProperty = DependencyProperty.RegisterAttached(
            "TargetProperty",
            typeof(DependencyProperty),
            typeof(LostFocusAutoCorrectBehavior),
            new UIPropertyMetadata(null, OnTargetPropertyChanged));

        public static object GetDefaultValue(DependencyObject obj)
        {
            return obj.GetValue(DefaultValueProperty);
        }

        public static void SetDefaultValue(DependencyObject obj, object value)
        {
            obj.SetValue(DefaultValueProperty, value);
        }

        public static DependencyProperty GetTargetProperty(DependencyObject obj)
        {
            return (DependencyProperty)obj.GetValue(TargetPropertyProperty);
        }

        public static void SetTargetProperty(DependencyObject obj, DependencyProperty value)
        {
            obj.SetValue(TargetPropertyProperty, value);
        }

        /// <summary>
        /// TargetProperty is read only when focus is lost, so a change to it needs no work here.
        /// </summary>
        private static void OnTargetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        private static void OnDefaultValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null DefaultValue adds no handler; a later non-null value adds one.
            if (!(d is UIElement target) || e.NewValue == null)
            {
                return;
            }

            target.AddHandler(UIElement.LostFocusEvent, new RoutedEventHandler(OnTargetLostFocus));
        }

        private static void OnTargetLostFocus(object sender, RoutedEventArgs e)
        {
            if (!(sender is DependencyObject target))
            {
                return;
            }

            // Only an element that currently fails validation is corrected; valid input is left
            // alone.
            if (!System.Windows.Controls.Validation.GetHasError(target))
            {
                return;
            }

            DependencyProperty property = GetTargetProperty(target);
            object value = GetDefaultValue(target);

            // Nothing happens unless both the target property and the default value are set.
            if (property == null || value == null)
            {
                return;
            }

            // SetCurrentValue changes the effective value without replacing a binding on the
            // property, so the binding stays active after the correction.
            target.SetCurrentValue(property, value);
        }
    }
}

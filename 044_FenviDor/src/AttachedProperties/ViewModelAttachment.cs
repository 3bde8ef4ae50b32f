/*
 * Attached dependency property "ViewModel" that holds any object, null by default, on a WPF
 * element, with static accessors used to attach a view model and read it back.
 */
using System.Windows;

namespace AttachedProperties
{
    internal class ViewModelAttachment : DependencyObject
    {
        #region Static Fields

        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.RegisterAttached(
            "ViewModel",
            typeof(object),
            typeof(ViewModelAttachment),
            new FrameworkPropertyMetadata(null));
        #endregion

        public static object GetViewModel(object element)
        {
            // Both accessors cast element to DependencyObject, so any other argument throws
            // InvalidCastException.
            return ((DependencyObject)element).GetValue(ViewModelProperty);
        }

        public static void SetViewModel(object element, object value)
        {
            ((DependencyObject)element).SetValue(ViewModelProperty, value);
        }
    }
}

/*
 * Defines an attached Rect property registered as CalRegion; the static accessors accept any
 * object but cast it to DependencyObject, so any other type throws.
 */
using System.Windows;

namespace AttachedRegion
{
    internal class RegionAttachedProperty
    {
        public static readonly DependencyProperty RegionProperty =
            DependencyProperty.RegisterAttached(
            "CalRegion", typeof(Rect), typeof(RegionAttachedProperty));

        public static void SetRegion(object element, Rect value)
        {
            ((DependencyObject)element).SetValue(RegionProperty, value);
        }

        public static Rect GetRegion(object element)
        {
            return (Rect)((DependencyObject)element).GetValue(RegionProperty);
        }
    }
}

/*
 * Stores a Rect on any WPF DependencyObject through an attached property registered under the name
 * "CalRegion", with static set and get helpers that cast their untyped arguments.
 */
using System.Runtime.CompilerServices;
using System.Windows;

namespace AttachedRegionProperties
{
    internal class RegionAttachedProperty
    {
        /// <summary>
        /// Typed as object and cast back to DependencyProperty on each use; the static constructor
        /// assigns it before either helper can run.
        /// </summary>
        public static readonly object CalRegionProperty;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetRegion(object a, Rect b)
        {
            ((DependencyObject)a).SetValue((DependencyProperty)CalRegionProperty, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Rect GetRegion(object a)
        {
            // Unboxes the stored value as a Rect; a non-DependencyObject argument fails at the
            // cast.
            return (Rect)((DependencyObject)a).GetValue((DependencyProperty)CalRegionProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static RegionAttachedProperty()
        {
            CalRegionProperty = DependencyProperty.RegisterAttached("CalRegion", typeof(Rect), typeof(RegionAttachedProperty));
        }
    }
}

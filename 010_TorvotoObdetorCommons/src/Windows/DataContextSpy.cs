/*
 * A Freezable that mirrors the data context it inherits. When IsSynchronizedWithCurrentItem is
 * true, a coercion callback on a DataContext property shared with FrameworkElement replaces a
 * collection with the current item of its default view.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;

namespace Torvoto.Obdetor.Commons.Windows
{
    /// <summary>
    /// based on http://stackoverflow.com/a/4593521/552067
    /// </summary>
    public class DataContextSpy : Freezable
    {
        public DataContextSpy()
        {
            // An empty Binding has no source and no path, so DataContext is bound to the inherited
            // data context itself.
            BindingOperations.SetBinding(this, DataContextProperty, new Binding());
            // Nothing calls CoerceValue when this flag changes, so changing it later only affects
            // values coerced afterwards.
            IsSynchronizedWithCurrentItem = true;
        }

        public bool IsSynchronizedWithCurrentItem { get; set; }

        public object DataContext
        {
            get
            {
                return GetValue(DataContextProperty);
            }
            set
            {
                SetValue(DataContextProperty, value);
            }
        }

        public static readonly DependencyProperty DataContextProperty =
            FrameworkElement.DataContextProperty.AddOwner(
                typeof(DataContextSpy), new PropertyMetadata(null,
                    null, OnCoerceDataContext));

        private static object OnCoerceDataContext(
            DependencyObject depObj, object value)
        {
            DataContextSpy spy = depObj as DataContextSpy;
            if (spy == null)
                return value;

            if (spy.IsSynchronizedWithCurrentItem)
            {
                // When the value has a default collection view, its current item is exposed
                // instead of the collection; otherwise the value passes through unchanged.
                ICollectionView cv = CollectionViewSource.GetDefaultView(value);
                if (cv != null)
                    return cv.CurrentItem;
            }
            return value;
        }

        protected override Freezable CreateInstanceCore()
        {
            return new DataContextSpy();
        }
    }
}

using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// A shape that draws a list of items (table columns, chart channels, selector states). It
    /// redraws when an item is added or removed and, by default, when a property of an item
    /// changes.
    /// </summary>
    [ContentProperty("Items")]
    public abstract class ItemsControlBase<T> : FrameworkElementBase where T : ItemBase
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(IEnumerable), typeof(ItemsControlBase<T>),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        protected ItemsControlBase()
        {
            Items = new ObservableCollection<T>();
            Items.CollectionChanged += OnItemsCollectionChanged;
        }

        public ObservableCollection<T> Items { get; private set; }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Called when a property of one of the items changes; redraws the shape.
        /// </summary>
        protected virtual void OnItemPropertyChanged(T item, PropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }

        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (T item in e.OldItems)
                {
                    item.PropertyChanged -= OnItemPropertyChanged;
                }
            }
            if (e.NewItems != null)
            {
                foreach (T item in e.NewItems)
                {
                    item.PropertyChanged += OnItemPropertyChanged;
                }
            }
            InvalidateVisual();
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnItemPropertyChanged((T)sender, e);
        }
    }
}

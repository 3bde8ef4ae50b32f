using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;
using FenviDor.Hmi.Font;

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

        /// <summary>
        /// Draws a text holding mirror (right-to-left) script, which the native glyph copy can't shape: WPF lays
        /// it out, its 32-bit image is copied into a buffer and drawn into <paramref name="rt"/>, centred vertically
        /// and placed by the font's alignment, as the glyph path places a line. Only the part inside the
        /// rectangle is drawn.
        /// </summary>
        protected static void DrawArbicText(string text, FontParameter font, Rect rt, DspBuf dsp)
        {
            if (string.IsNullOrEmpty(text) || rt.IsEmpty)
            {
                return;
            }
            var image = font.GetFormattedText(text).GetTextImage();
            var pixels = image.GetPixels();
            var width = System.Math.Min(image.PixelWidth, (int)rt.Width);
            var height = System.Math.Min(image.PixelHeight, (int)rt.Height);
            var x = font.Alignment == FontAlignment.Center ? (rt.Width - width) / 2 : font.Alignment == FontAlignment.Right ? rt.Width - width : 0;
            using (var source = new DspBufSource(pixels.Length, new TRect(0, 0, image.PixelWidth, image.PixelHeight), 32))
            {
                System.Runtime.InteropServices.Marshal.Copy(pixels, 0, source.Pointer, pixels.Length);
                DrawPic.FGLDrawPic(new TRect(rt.X + System.Math.Floor(x), rt.Y + System.Math.Floor((rt.Height - height) / 2), width, height), source.DspBuf, new DrawPrm(), dsp);
            }
        }

        /// <summary>As <see cref="DrawArbicText(string, FontParameter, Rect, DspBuf)"/>, into a buffer of the given colour depth.</summary>
        protected static void DrawArbicText(string text, FontParameter font, Rect rt, DspBuf dsp, int colorBits)
        {
            dsp._colorBits = colorBits;
            DrawArbicText(text, font, rt, dsp);
        }
    }
}

using System;
using System.Windows;
using System.Windows.Media;
using FenviDor.Hmi.Font;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// The font of a shape's text as the designer draws it. Any change of one of its properties
    /// raises RequestInvalidateVisual, so the shape that shows the text redraws.
    /// </summary>
    public class FontParameter : DependencyObject
    {
        public FontType FontType
        {
            get { return (FontType)GetValue(FontTypeProperty); }
            set { SetValue(FontTypeProperty, value); }
        }
        public static readonly DependencyProperty FontTypeProperty = DependencyProperty.Register
            (nameof(FontType), typeof(FontType), typeof(FontParameter), new FrameworkPropertyMetadata(FontType.Vector));

        public bool IsMonospaced
        {
            get { return (bool)GetValue(IsMonospacedProperty); }
            set { SetValue(IsMonospacedProperty, value); }
        }
        public static readonly DependencyProperty IsMonospacedProperty = DependencyProperty.Register
            (nameof(IsMonospaced), typeof(bool), typeof(FontParameter), new FrameworkPropertyMetadata(false));

        public string FontName
        {
            get { return (string)GetValue(FontNameProperty); }
            set { SetValue(FontNameProperty, value); }
        }
        public static readonly DependencyProperty FontNameProperty = DependencyProperty.Register
            (nameof(FontName), typeof(string), typeof(FontParameter), new FrameworkPropertyMetadata(null));

        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }
        public static readonly DependencyProperty FontSizeProperty = DependencyProperty.Register
            (nameof(FontSize), typeof(double), typeof(FontParameter), new FrameworkPropertyMetadata(12d));

        public bool IsBold
        {
            get { return (bool)GetValue(IsBoldProperty); }
            set { SetValue(IsBoldProperty, value); }
        }
        public static readonly DependencyProperty IsBoldProperty = DependencyProperty.Register
            (nameof(IsBold), typeof(bool), typeof(FontParameter), new FrameworkPropertyMetadata(false));

        public bool IsItalic
        {
            get { return (bool)GetValue(IsItalicProperty); }
            set { SetValue(IsItalicProperty, value); }
        }
        public static readonly DependencyProperty IsItalicProperty = DependencyProperty.Register
            (nameof(IsItalic), typeof(bool), typeof(FontParameter), new FrameworkPropertyMetadata(false));

        public bool IsUnderline
        {
            get { return (bool)GetValue(IsUnderlineProperty); }
            set { SetValue(IsUnderlineProperty, value); }
        }
        public static readonly DependencyProperty IsUnderlineProperty = DependencyProperty.Register
            (nameof(IsUnderline), typeof(bool), typeof(FontParameter), new FrameworkPropertyMetadata(false));

        public Color FontColor
        {
            get { return (Color)GetValue(FontColorProperty); }
            set { SetValue(FontColorProperty, value); }
        }
        public static readonly DependencyProperty FontColorProperty = DependencyProperty.Register
            (nameof(FontColor), typeof(Color), typeof(FontParameter), new FrameworkPropertyMetadata(Colors.Black));

        public FontAlignment Alignment
        {
            get { return (FontAlignment)GetValue(AlignmentProperty); }
            set { SetValue(AlignmentProperty, value); }
        }
        public static readonly DependencyProperty AlignmentProperty = DependencyProperty.Register
            (nameof(Alignment), typeof(FontAlignment), typeof(FontParameter), new FrameworkPropertyMetadata(FontAlignment.Left));

        public bool HorizontalScalingIsEnabled
        {
            get { return (bool)GetValue(HorizontalScalingIsEnabledProperty); }
            set { SetValue(HorizontalScalingIsEnabledProperty, value); }
        }
        public static readonly DependencyProperty HorizontalScalingIsEnabledProperty = DependencyProperty.Register
            (nameof(HorizontalScalingIsEnabled), typeof(bool), typeof(FontParameter), new FrameworkPropertyMetadata(false));

        public int HorizontalScaling
        {
            get { return (int)GetValue(HorizontalScalingProperty); }
            set { SetValue(HorizontalScalingProperty, value); }
        }
        public static readonly DependencyProperty HorizontalScalingProperty = DependencyProperty.Register
            (nameof(HorizontalScaling), typeof(int), typeof(FontParameter), new FrameworkPropertyMetadata(100));

        public double LineSpace
        {
            get { return (double)GetValue(LineSpaceProperty); }
            set { SetValue(LineSpaceProperty, value); }
        }
        public static readonly DependencyProperty LineSpaceProperty = DependencyProperty.Register
            (nameof(LineSpace), typeof(double), typeof(FontParameter), new FrameworkPropertyMetadata(0d));

        public double WordSpace
        {
            get { return (double)GetValue(WordSpaceProperty); }
            set { SetValue(WordSpaceProperty, value); }
        }
        public static readonly DependencyProperty WordSpaceProperty = DependencyProperty.Register
            (nameof(WordSpace), typeof(double), typeof(FontParameter), new FrameworkPropertyMetadata(0d));

        public FontOrientation Orientation
        {
            get { return (FontOrientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register
            (nameof(Orientation), typeof(FontOrientation), typeof(FontParameter), new FrameworkPropertyMetadata(FontOrientation.LeftToRight));

        public bool ShadowEffectIsEnabled
        {
            get { return (bool)GetValue(ShadowEffectIsEnabledProperty); }
            set { SetValue(ShadowEffectIsEnabledProperty, value); }
        }
        public static readonly DependencyProperty ShadowEffectIsEnabledProperty = DependencyProperty.Register
            (nameof(ShadowEffectIsEnabled), typeof(bool), typeof(FontParameter), new FrameworkPropertyMetadata(false));

        public Color ShadowColor
        {
            get { return (Color)GetValue(ShadowColorProperty); }
            set { SetValue(ShadowColorProperty, value); }
        }
        public static readonly DependencyProperty ShadowColorProperty = DependencyProperty.Register
            (nameof(ShadowColor), typeof(Color), typeof(FontParameter), new FrameworkPropertyMetadata(Colors.Gray));

        public double ShadowOffsetX
        {
            get { return (double)GetValue(ShadowOffsetXProperty); }
            set { SetValue(ShadowOffsetXProperty, value); }
        }
        public static readonly DependencyProperty ShadowOffsetXProperty = DependencyProperty.Register
            (nameof(ShadowOffsetX), typeof(double), typeof(FontParameter), new FrameworkPropertyMetadata(0d));

        public double ShadowOffsetY
        {
            get { return (double)GetValue(ShadowOffsetYProperty); }
            set { SetValue(ShadowOffsetYProperty, value); }
        }
        public static readonly DependencyProperty ShadowOffsetYProperty = DependencyProperty.Register
            (nameof(ShadowOffsetY), typeof(double), typeof(FontParameter), new FrameworkPropertyMetadata(0d));

        /// <summary>
        /// A copy holding the current values of the given font (not its bindings); null gives a
        /// font with the default values.
        /// </summary>
        public static FontParameter GetCopy(FontParameter font)
        {
            var copy = new FontParameter();
            if (font == null)
            {
                return copy;
            }
            var enumerator = font.GetLocalValueEnumerator();
            while (enumerator.MoveNext())
            {
                var entry = enumerator.Current;
                if (!entry.Property.ReadOnly)
                {
                    copy.SetValue(entry.Property, font.GetValue(entry.Property));
                }
            }
            return copy;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property.OwnerType == typeof(FontParameter))
            {
                RequestInvalidateVisual?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler RequestInvalidateVisual;
    }
}

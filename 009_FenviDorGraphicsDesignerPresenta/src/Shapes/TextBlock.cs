using System.Windows;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// The text part of the text shapes (PART_TextBlock of their templates): a WPF text block with
    /// the device font settings that the native text drawing reads (colour depth, orientation,
    /// monospacing, line and word spacing, horizontal scale, the font of the newer font model).
    /// </summary>
    public class TextBlock : System.Windows.Controls.TextBlock
    {
        public static readonly DependencyProperty ColorBitsProperty = DependencyProperty.Register
            (nameof(ColorBits), typeof(int), typeof(TextBlock), new FrameworkPropertyMetadata(32, FrameworkPropertyMetadataOptions.AffectsRender));

        public int ColorBits
        {
            get { return (int)GetValue(ColorBitsProperty); }
            set { SetValue(ColorBitsProperty, value); }
        }

        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register
            (nameof(Orientation), typeof(FontOrientation), typeof(TextBlock), new FrameworkPropertyMetadata(FontOrientation.LeftToRight, FrameworkPropertyMetadataOptions.AffectsRender));

        public FontOrientation Orientation
        {
            get { return (FontOrientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public static readonly DependencyProperty IsMonospacedProperty = DependencyProperty.Register
            (nameof(IsMonospaced), typeof(bool), typeof(TextBlock), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        public bool IsMonospaced
        {
            get { return (bool)GetValue(IsMonospacedProperty); }
            set { SetValue(IsMonospacedProperty, value); }
        }

        public static readonly DependencyProperty LineSpaceProperty = DependencyProperty.Register
            (nameof(LineSpace), typeof(double), typeof(TextBlock), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsRender));

        public double LineSpace
        {
            get { return (double)GetValue(LineSpaceProperty); }
            set { SetValue(LineSpaceProperty, value); }
        }

        public static readonly DependencyProperty WordSpaceProperty = DependencyProperty.Register
            (nameof(WordSpace), typeof(double), typeof(TextBlock), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsRender));

        public double WordSpace
        {
            get { return (double)GetValue(WordSpaceProperty); }
            set { SetValue(WordSpaceProperty, value); }
        }

        public static readonly DependencyProperty HorizontalScaleProperty = DependencyProperty.Register
            (nameof(HorizontalScale), typeof(double), typeof(TextBlock), new FrameworkPropertyMetadata(1d, FrameworkPropertyMetadataOptions.AffectsRender));

        public double HorizontalScale
        {
            get { return (double)GetValue(HorizontalScaleProperty); }
            set { SetValue(HorizontalScaleProperty, value); }
        }

        public static readonly DependencyProperty FontTextBlockProperty = DependencyProperty.Register
            (nameof(FontTextBlock), typeof(FontParameter), typeof(TextBlock), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public FontParameter FontTextBlock
        {
            get { return (FontParameter)GetValue(FontTextBlockProperty); }
            set { SetValue(FontTextBlockProperty, value); }
        }

        public static readonly DependencyProperty UsedByCharacterSettingProperty = DependencyProperty.Register
            (nameof(UsedByCharacterSetting), typeof(bool), typeof(TextBlock), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        public bool UsedByCharacterSetting
        {
            get { return (bool)GetValue(UsedByCharacterSettingProperty); }
            set { SetValue(UsedByCharacterSettingProperty, value); }
        }

    }
}

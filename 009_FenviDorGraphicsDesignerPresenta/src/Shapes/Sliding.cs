/*
 * Declares a templated control that looks up three named parts from its applied control template,
 * two gallery viewers and a scale, and exposes them as read-only properties for outside code. It
 * also carries a style for each part, plus width and height values for a background graph and a
 * slider graph, all stored as dependency properties. The part properties are filled only in
 * OnApplyTemplate. They stay null until a template is applied, and afterwards for any part the
 * template lacks or that has a different type.
 */
using System.Windows;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes {
    [TemplatePart(Name = "PART_BackgroundGalleryViewer", Type = typeof(GalleryViewer))]
    [TemplatePart(Name = "PART_SliderGalleryViewer", Type = typeof(GalleryViewer))]
    [TemplatePart(Name = "PART_Scale", Type = typeof(Scale))]
    public class Sliding : ControlBase {
        /// <summary>
        /// The three style properties default to null and have no change callback, and this class
        /// itself never applies them to the parts.
        /// </summary>
        public static readonly DependencyProperty BackgroundGalleryViewerStyleProperty = DependencyProperty.Register(
            "BackgroundGalleryViewerStyle", typeof(Style), typeof(Sliding), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty SliderGalleryViewerStyleProperty = DependencyProperty.Register(
            "SliderGalleryViewerStyle", typeof(Style), typeof(Sliding), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ScaleStyleProperty = DependencyProperty.Register(
            "ScaleStyle", typeof(Style), typeof(Sliding), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// The four graph size properties default to 0.0 and are flagged AffectsRender, so setting
        /// any of them invalidates the control's rendering.
        /// </summary>
        public static readonly DependencyProperty BackgroundGraphWidthProperty = DependencyProperty.Register(
            "BackgroundGraphWidth", typeof(double), typeof(Sliding),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty BackgroundGraphHeightProperty = DependencyProperty.Register(
            "BackgroundGraphHeight", typeof(double), typeof(Sliding),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty SliderGraphWidthProperty = DependencyProperty.Register(
            "SliderGraphWidth", typeof(double), typeof(Sliding),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty SliderGraphHeightProperty = DependencyProperty.Register(
            "SliderGraphHeight", typeof(double), typeof(Sliding),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        static Sliding() {
            // Pointing the default style key at Sliding makes WPF look up this type's own theme
            // style, which is where the PART_ elements come from; without it the inherited key
            // would be used.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Sliding),
                new FrameworkPropertyMetadata(typeof(Sliding)));
        }

        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            // The as casts yield null rather than throw when a part is missing or of another type,
            // so readers of these properties must handle null.
            BackgroundGalleryViewer = GetTemplateChild("PART_BackgroundGalleryViewer") as GalleryViewer;
            SliderGalleryViewer = GetTemplateChild("PART_SliderGalleryViewer") as GalleryViewer;
            Scale = GetTemplateChild("PART_Scale") as Scale;
        }

        public GalleryViewer BackgroundGalleryViewer { get; private set; }

        public GalleryViewer SliderGalleryViewer { get; private set; }

        public Scale Scale { get; private set; }

        public Style BackgroundGalleryViewerStyle {
            get { return (Style)GetValue(BackgroundGalleryViewerStyleProperty); }
            set { SetValue(BackgroundGalleryViewerStyleProperty, value); }
        }

        public Style SliderGalleryViewerStyle {
            get { return (Style)GetValue(SliderGalleryViewerStyleProperty); }
            set { SetValue(SliderGalleryViewerStyleProperty, value); }
        }

        public Style ScaleStyle {
            get { return (Style)GetValue(ScaleStyleProperty); }
            set { SetValue(ScaleStyleProperty, value); }
        }

        public double BackgroundGraphWidth {
            get { return (double)GetValue(BackgroundGraphWidthProperty); }
            set { SetValue(BackgroundGraphWidthProperty, value); }
        }

        public double BackgroundGraphHeight {
            get { return (double)GetValue(BackgroundGraphHeightProperty); }
            set { SetValue(BackgroundGraphHeightProperty, value); }
        }

        public double SliderGraphWidth {
            get { return (double)GetValue(SliderGraphWidthProperty); }
            set { SetValue(SliderGraphWidthProperty, value); }
        }

        public double SliderGraphHeight {
            get { return (double)GetValue(SliderGraphHeightProperty); }
            set { SetValue(SliderGraphHeightProperty, value); }
        }
    }
}

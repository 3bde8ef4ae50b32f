/*
 * Defines the abstract base for designer shapes as a set of appearance dependency properties: a
 * coerced ColorBits value plus fill, line and shadow properties that reuse the registrations of
 * ShapeFill, ShapeDashStyle and ShapeShadow. The static constructor builds all property
 * identifiers once per type and raises the default minimum size to 1 by 1. CLR properties only
 * wrap GetValue and SetValue. A PropertyChanged event is also offered, raised only through
 * NotifyPropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes {
    public abstract class FrameworkElementBase : FrameworkElement, INotifyPropertyChanged {
        public static readonly DependencyProperty ColorBitsProperty;
        public static readonly DependencyProperty UseFillProperty;
        public static readonly DependencyProperty ForegroundFillColorProperty;
        public static readonly DependencyProperty BackgroundFillColorProperty;
        public static readonly DependencyProperty FillTypeProperty;
        public static readonly DependencyProperty GradientOrientationProperty;
        public static readonly DependencyProperty GradientTypeProperty;
        public static readonly DependencyProperty TextureUriProperty;
        public static readonly DependencyProperty IsLineUsedProperty;
        public static readonly DependencyProperty LineColorProperty;
        public static readonly DependencyProperty LineWidthProperty;
        public static readonly DependencyProperty LineDashStyleProperty;
        public static readonly DependencyProperty UseShadowProperty;
        public static readonly DependencyProperty ShadowColorProperty;
        public static readonly DependencyProperty ShadowXProperty;
        public static readonly DependencyProperty ShadowYProperty;

        static FrameworkElementBase() {
            // Default is 32, and AffectsRender makes every change invalidate the element's
            // rendering; CoerceValueCallback runs on each set, so the stored effective value is
            // always 16, 24 or 32.
            ColorBitsProperty = DependencyProperty.Register(
                "ColorBits", typeof (int), typeof (FrameworkElementBase),
                new FrameworkPropertyMetadata(32, FrameworkPropertyMetadataOptions.AffectsRender, null,
                    CoerceValueCallback));

            // AddOwner shares the existing property identity, so a value set through
            // ShapeFill.UseFillProperty on this element is the same value read through UseFill;
            // the default value and metadata come from the ShapeFill registration.
            UseFillProperty = ShapeFill.UseFillProperty.AddOwner(typeof (FrameworkElementBase));
            ForegroundFillColorProperty = ShapeFill.ForegroundFillColorProperty.AddOwner(typeof (FrameworkElementBase));
            BackgroundFillColorProperty = ShapeFill.BackgroundFillColorProperty.AddOwner(typeof (FrameworkElementBase));
            FillTypeProperty = ShapeFill.FillTypeProperty.AddOwner(typeof (FrameworkElementBase));
            GradientOrientationProperty = ShapeFill.GradientOrientationProperty.AddOwner(typeof (FrameworkElementBase));
            GradientTypeProperty = ShapeFill.GradientTypeProperty.AddOwner(typeof (FrameworkElementBase));
            TextureUriProperty = ShapeFill.TextureUriProperty.AddOwner(typeof (FrameworkElementBase));
            IsLineUsedProperty = ShapeDashStyle.IsLineUsedProperty.AddOwner(typeof (FrameworkElementBase));
            LineColorProperty = ShapeDashStyle.LineColorProperty.AddOwner(typeof (FrameworkElementBase));
            LineWidthProperty = ShapeDashStyle.LineWidthProperty.AddOwner(typeof (FrameworkElementBase));
            LineDashStyleProperty = ShapeDashStyle.LineDashStyleProperty.AddOwner(typeof (FrameworkElementBase));
            UseShadowProperty = ShapeShadow.UseShadowProperty.AddOwner(typeof (FrameworkElementBase));
            ShadowColorProperty = ShapeShadow.ShadowColorProperty.AddOwner(typeof (FrameworkElementBase));
            ShadowXProperty = ShapeShadow.ShadowXProperty.AddOwner(typeof (FrameworkElementBase));
            ShadowYProperty = ShapeShadow.ShadowYProperty.AddOwner(typeof (FrameworkElementBase));

            // Gives shapes a one-pixel minimum, so a shape whose measured size is zero still lays
            // out at 1 by 1 unless an explicit size is set.
            MinWidthProperty.OverrideMetadata(typeof (FrameworkElementBase), new FrameworkPropertyMetadata(1d));
            MinHeightProperty.OverrideMetadata(typeof (FrameworkElementBase), new FrameworkPropertyMetadata(1d));
        }

        public int ColorBits {
            // Returns the coerced value: after ColorBits = 8 this reads 32.
            get { return (int) GetValue(ColorBitsProperty); }
            // XAML and bindings call SetValue directly and skip this setter, so any logic belongs
            // in the metadata callbacks, not here.
            set { SetValue(ColorBitsProperty, value); }
        }

        /// <summary>
        /// Falls back to 32 for any depth other than 16, 24 or 32: 24 stays 24, while 8, 0 or -1
        /// become 32. The cast assumes the incoming value is an int, which the registration's type
        /// enforces.
        /// </summary>
        private static object CoerceValueCallback(DependencyObject dependencyObject, object baseValue) {
            var colorBits = (int) baseValue;
            if (colorBits != 16 && colorBits != 24 && colorBits != 32)
                return 32;
            return colorBits;
        }

        #region Fill Properties

        /// <summary>
        /// Only UseFill and ForegroundFillColor carry these attributes, so only they show as
        /// bindable and grouped under Appearance in a designer's property grid.
        /// </summary>
        [Bindable(true)]
        [Category("Appearance")]
        public bool UseFill {
            get { return (bool) GetValue(UseFillProperty); }
            set { SetValue(UseFillProperty, value); }
        }

        [Bindable(true)]
        [Category("Appearance")]
        public Color ForegroundFillColor {
            get { return (Color) GetValue(ForegroundFillColorProperty); }
            set { SetValue(ForegroundFillColorProperty, value); }
        }

        public Color BackgroundFillColor {
            get { return (Color) GetValue(BackgroundFillColorProperty); }
            set { SetValue(BackgroundFillColorProperty, value); }
        }

        public BackgroundFillType FillType {
            get { return (BackgroundFillType) GetValue(FillTypeProperty); }
            set { SetValue(FillTypeProperty, value); }
        }

        public GradientOrientationType GradientOrientation {
            get { return (GradientOrientationType) GetValue(GradientOrientationProperty); }
            set { SetValue(GradientOrientationProperty, value); }
        }

        public GradientType GradientType {
            get { return (GradientType) GetValue(GradientTypeProperty); }
            set { SetValue(GradientTypeProperty, value); }
        }

        public string TextureUri {
            get { return (string) GetValue(TextureUriProperty); }
            set { SetValue(TextureUriProperty, value); }
        }

        #endregion

        #region DashStyle Properties

        public bool IsLineUsed {
            get { return (bool) GetValue(IsLineUsedProperty); }
            set { SetValue(IsLineUsedProperty, value); }
        }

        public Color LineColor {
            get { return (Color) GetValue(LineColorProperty); }
            set { SetValue(LineColorProperty, value); }
        }

        public double LineWidth {
            get { return (double) GetValue(LineWidthProperty); }
            set { SetValue(LineWidthProperty, value); }
        }

        public DashStyleType LineDashStyle {
            get { return (DashStyleType) GetValue(LineDashStyleProperty); }
            set { SetValue(LineDashStyleProperty, value); }
        }

        #endregion

        #region Shadow Properties

        public bool UseShadow {
            get { return (bool) GetValue(UseShadowProperty); }
            set { SetValue(UseShadowProperty, value); }
        }

        public Color ShadowColor {
            get { return (Color) GetValue(ShadowColorProperty); }
            set { SetValue(ShadowColorProperty, value); }
        }

        public double ShadowX {
            get { return (double) GetValue(ShadowXProperty); }
            set { SetValue(ShadowXProperty, value); }
        }

        public double ShadowY {
            get { return (double) GetValue(ShadowYProperty); }
            set { SetValue(ShadowYProperty, value); }
        }

        #endregion

        #region property notify

        /// <summary>
        /// Separate from dependency-property change notification: setting any property above does
        /// not raise this event by itself.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(String propertyName) {
            // Copying to a local keeps the null check and the call on the same delegate, even if
            // the last handler unsubscribes between them on another thread.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}

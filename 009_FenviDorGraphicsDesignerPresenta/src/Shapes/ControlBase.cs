namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    using FenviDor.GraphicsDesigner.Presentation.Media;

    /// <summary>
    /// 模拟控件基类
    /// </summary>
    public class ControlBase : Control, INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Gets or sets the color bits.
        /// </summary>
        /// <value>
        /// The color bits.
        /// </value>
        public int ColorBits
        {
            // ColorBits is handed to the drawing routines as the pixel depth of the target buffer
            // (see CustomBorder and DiskCurve), so every renderer reads it from here.
            get { return (int)this.GetValue(ControlBase.ColorBitsProperty); }
            set { this.SetValue(ControlBase.ColorBitsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the UseFillProperty.
        /// </summary>
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Appearance")]
        public bool UseFill
        {
            // These wrappers must only call GetValue and SetValue, because XAML, bindings and
            // styles write the dependency property directly and skip the CLR setter.
            get { return (bool)this.GetValue(ControlBase.UseFillProperty); }
            set { this.SetValue(ControlBase.UseFillProperty, value); }
        }

        /// <summary>
        /// Gets or sets the ForegroundFillColor.
        /// </summary>
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Appearance")]
        public Color ForegroundFillColor
        {
            get { return (Color)this.GetValue(ControlBase.ForegroundFillColorProperty); }
            set { this.SetValue(ControlBase.ForegroundFillColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the BackgroundFillColor.
        /// </summary>
        public Color BackgroundFillColor
        {
            get { return (Color)this.GetValue(ControlBase.BackgroundFillColorProperty); }
            set { this.SetValue(ControlBase.BackgroundFillColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the FillType.
        /// </summary>
        public BackgroundFillType FillType
        {
            get { return (BackgroundFillType)this.GetValue(ControlBase.FillTypeProperty); }
            set { this.SetValue(ControlBase.FillTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the GradientOrientation.
        /// </summary>
        public GradientOrientationType GradientOrientation
        {
            get { return (GradientOrientationType)this.GetValue(ControlBase.GradientOrientationProperty); }
            set { this.SetValue(ControlBase.GradientOrientationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the GradientType.
        /// </summary>
        public GradientType GradientType
        {
            get { return (GradientType)this.GetValue(ControlBase.GradientTypeProperty); }
            set { this.SetValue(ControlBase.GradientTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the TextureUri.
        /// </summary>
        public string TextureUri
        {
            // The value is null until something sets it, so readers must allow for a missing
            // texture.
            get { return (string)this.GetValue(ControlBase.TextureUriProperty); }
            set { this.SetValue(ControlBase.TextureUriProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsLineUsed.
        /// </summary>
        public bool IsLineUsed
        {
            get { return (bool)this.GetValue(ControlBase.IsLineUsedProperty); }
            set { this.SetValue(ControlBase.IsLineUsedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the LineColor.
        /// </summary>
        public Color LineColor
        {
            get { return (Color)this.GetValue(ControlBase.LineColorProperty); }
            set { this.SetValue(ControlBase.LineColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the width of the line.
        /// </summary>
        /// <value>The width of the line.</value>
        public double LineWidth
        {
            // This slot is shared through AddOwner, so ShapeDashStyle.GetLineWidth(this) and
            // LineWidth read the same value.
            get { return (double)this.GetValue(ControlBase.LineWidthProperty); }
            set { this.SetValue(ControlBase.LineWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the LineDashStyle.
        /// </summary>
        /// <value>The LineDashStyle.</value>
        public DashStyleType LineDashStyle
        {
            get { return (DashStyleType)this.GetValue(ControlBase.LineDashStyleProperty); }
            set { this.SetValue(ControlBase.LineDashStyleProperty, value); }
        }
        
        /// <summary>
        /// Gets or sets the UseShadow.
        /// </summary>
        /// <value>The UseShadow.</value>
        public bool UseShadow
        {
            get { return (bool)this.GetValue(ControlBase.UseShadowProperty); }
            set { this.SetValue(ControlBase.UseShadowProperty, value); }
        }

        /// <summary>
        /// Gets or sets the shadow color.
        /// </summary>
        /// <value>The shadow color.</value>
        public Color ShadowColor
        {
            get { return (Color)this.GetValue(ControlBase.ShadowColorProperty); }
            set { this.SetValue(ControlBase.ShadowColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the X-direction offset of a shadow
        /// </summary>
        public double ShadowX
        {
            get { return (double)this.GetValue(ControlBase.ShadowXProperty); }
            set { this.SetValue(ControlBase.ShadowXProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Y-direction offset of a shadow
        /// </summary>
        public double ShadowY
        {
            get { return (double)this.GetValue(ControlBase.ShadowYProperty); }
            set { this.SetValue(ControlBase.ShadowYProperty, value); }
        }
        
        /// <summary>
        /// Occurs when [property changed].
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies the property changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            // The null-conditional call reads the handler once, so a subscriber leaving between
            // the check and the call cannot cause a NullReferenceException. The dependency
            // property setters above do not raise this event; derived classes call it for their
            // own properties.
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion
        #region Constructors and Destructors

        /// <summary>
        /// Initializes the <see cref="ControlBase"/> class.
        /// </summary>
        static ControlBase()
        {
            // AddOwner reuses the attached properties declared on FrameworkElementBase, ShapeFill,
            // ShapeDashStyle and ShapeShadow instead of registering new ones. The attached getters
            // and setters on those classes and the wrappers here therefore share one value slot
            // and one default. The fields are only assigned here, so each must get its line or it
            // stays null.
            ColorBitsProperty = FrameworkElementBase.ColorBitsProperty.AddOwner(typeof(ControlBase));
            UseFillProperty = ShapeFill.UseFillProperty.AddOwner(typeof(ControlBase));
            ForegroundFillColorProperty = ShapeFill.ForegroundFillColorProperty.AddOwner(typeof(ControlBase));
            BackgroundFillColorProperty = ShapeFill.BackgroundFillColorProperty.AddOwner(typeof(ControlBase));
            FillTypeProperty = ShapeFill.FillTypeProperty.AddOwner(typeof(ControlBase));
            GradientOrientationProperty = ShapeFill.GradientOrientationProperty.AddOwner(typeof(ControlBase));
            GradientTypeProperty = ShapeFill.GradientTypeProperty.AddOwner(typeof(ControlBase));
            TextureUriProperty = ShapeFill.TextureUriProperty.AddOwner(typeof(ControlBase));
            IsLineUsedProperty = ShapeDashStyle.IsLineUsedProperty.AddOwner(typeof(ControlBase));
            LineColorProperty = ShapeDashStyle.LineColorProperty.AddOwner(typeof(ControlBase));
            LineWidthProperty = ShapeDashStyle.LineWidthProperty.AddOwner(typeof(ControlBase));
            LineDashStyleProperty = ShapeDashStyle.LineDashStyleProperty.AddOwner(typeof(ControlBase));
            UseShadowProperty = ShapeShadow.UseShadowProperty.AddOwner(typeof(ControlBase));
            ShadowColorProperty = ShapeShadow.ShadowColorProperty.AddOwner(typeof(ControlBase));
            ShadowXProperty = ShapeShadow.ShadowXProperty.AddOwner(typeof(ControlBase));
            ShadowYProperty = ShapeShadow.ShadowYProperty.AddOwner(typeof(ControlBase));

            // 控件最小宽度
            MinWidthProperty.OverrideMetadata(typeof(ControlBase), new FrameworkPropertyMetadata(1.0));
            // Height gets the same default minimum of 1.0 as width, so a new control is not laid
            // out at zero size. An explicit local MinWidth or MinHeight still replaces it.
            MinHeightProperty.OverrideMetadata(typeof(ControlBase), new FrameworkPropertyMetadata(1.0));
        }

        #endregion
        #region 属性绑定

        /// <summary>
        /// ColorBitsProperty
        /// </summary>
        public static readonly DependencyProperty ColorBitsProperty;

        /// <summary>
        /// UseFillProperty
        /// </summary>
        public static readonly DependencyProperty UseFillProperty;

        /// <summary>
        /// ForegroundFillColorProperty
        /// </summary>
        public static readonly DependencyProperty ForegroundFillColorProperty;

        /// <summary>
        /// BackgroundFillColorProperty
        /// </summary>
        public static readonly DependencyProperty BackgroundFillColorProperty;

        /// <summary>
        /// FillTypeProperty
        /// </summary>
        public static readonly DependencyProperty FillTypeProperty;

        /// <summary>
        /// GradientOrientationProperty
        /// </summary>
        public static readonly DependencyProperty GradientOrientationProperty;

        /// <summary>
        /// GradientTypeProperty
        /// </summary>
        public static readonly DependencyProperty GradientTypeProperty;

        /// <summary>
        /// TextureUriProperty
        /// </summary>
        public static readonly DependencyProperty TextureUriProperty;

        /// <summary>
        /// IsLineUsedProperty
        /// </summary>
        public static readonly DependencyProperty IsLineUsedProperty;

        /// <summary>
        /// LineColorProperty
        /// </summary>
        public static readonly DependencyProperty LineColorProperty;

        /// <summary>
        /// LineWidthProperty
        /// </summary>
        public static readonly DependencyProperty LineWidthProperty;

        /// <summary>
        /// LineDashStyleProperty
        /// </summary>
        public static readonly DependencyProperty LineDashStyleProperty;

        /// <summary>
        /// UseShadowProperty
        /// </summary>
        public static readonly DependencyProperty UseShadowProperty;

        /// <summary>
        /// ShadowColorProperty
        /// </summary>
        public static readonly DependencyProperty ShadowColorProperty;

        /// <summary>
        /// ShadowXProperty
        /// </summary>
        public static readonly DependencyProperty ShadowXProperty;

        /// <summary>
        /// ShadowYProperty
        /// </summary>
        public static readonly DependencyProperty ShadowYProperty;

        #endregion
    }
}

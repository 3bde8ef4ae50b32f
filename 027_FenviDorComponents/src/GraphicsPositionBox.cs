/*
 * Edits the X, Y, Width and Height of an IEditableGraphicsPosition with integer inputs bound to
 * the template's root, whose DataContext is the current position. OnApplyTemplate finds the
 * template parts, sets the X/Y minimum from app settings and wires the bindings. The lock check
 * box mirrors the position's IsLocked and disables the inputs while checked. When GraphicsPosition
 * changes, the data context is re-pointed and a weak PropertyChanged listener moves from the old
 * object to the new one. While IsHeightEnabled is false, height is kept equal to width, and the
 * height in place before it was turned off is restored when it is turned back on.
 */
using Csla.Xaml;
using FenviDor.GraphicsDesign;
using Torvoto;
using Xceed.Wpf.Toolkit;
using Xceed.Wpf.Toolkit.Primitives;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace FenviDor.Components
{
    [TemplatePart(Name = "PART_Root", Type = typeof(GroupBox))]
    [TemplatePart(Name = "PART_IsLock", Type = typeof(CheckBox))]
    [TemplatePart(Name = "PART_X", Type = typeof(IntegerUpDown))]
    [TemplatePart(Name = "PART_XPropertyStatus", Type = typeof(PropertyStatus))]
    [TemplatePart(Name = "PART_Y", Type = typeof(IntegerUpDown))]
    [TemplatePart(Name = "PART_XPropertyStatus", Type = typeof(PropertyStatus))]
    [TemplatePart(Name = "PART_Width", Type = typeof(IntegerUpDown))]
    [TemplatePart(Name = "PART_WidthPropertyStatus", Type = typeof(PropertyStatus))]
    [TemplatePart(Name = "PART_Height", Type = typeof(IntegerUpDown))]
    [TemplatePart(Name = "PART_HeightPropertyStatus", Type = typeof(PropertyStatus))]
    [TemplatePart(Name = "PART_PositionText", Type = typeof(TextBlock))]
    public class GraphicsPositionBox : Control, IWeakEventListener
    {
        /// <summary>
        /// Height saved when IsHeightEnabled turns false, restored when it turns true again; NaN
        /// means nothing is saved, so re-enabling leaves the height untouched. It is reset whenever
        /// GraphicsPosition changes, so a height saved from one position is never written into
        /// another.
        /// </summary>
        private double _lastHeight = double.NaN;

        /// <summary>
        /// When false, the height input is disabled and height is forced to follow width (see
        /// OnPropertyChanged and GraphicsPositionPropertyChanged).
        /// </summary>
        public static readonly DependencyProperty IsHeightEnabledProperty = DependencyProperty.Register("IsHeightEnabled", typeof(bool), typeof(GraphicsPositionBox), new PropertyMetadata(Boxes.True));
        /// <summary>
        /// Only affects whether the width input is enabled; unlike IsHeightEnabled it does not
        /// change any values.
        /// </summary>
        public static readonly DependencyProperty IsWidthEnabledProperty = DependencyProperty.Register("IsWidthEnabled", typeof(bool), typeof(GraphicsPositionBox), new PropertyMetadata(Boxes.True));

        public static readonly DependencyProperty GraphicsPositionProperty =
            DependencyProperty.Register("GraphicsPosition", typeof(IEditableGraphicsPosition), typeof(GraphicsPositionBox), new UIPropertyMetadata(null, OnGraphicsPositionChanged));

        /// <summary>
        /// Registered without metadata, so it defaults to the enum's default value; it is read only
        /// in OnApplyTemplate to choose the caption, so later changes do not update the caption.
        /// </summary>
        public static readonly DependencyProperty GraphicsPositionTypeProperty =
            DependencyProperty.Register("GraphicsPositionType", typeof(GraphicsPositionType), typeof(GraphicsPositionBox), null);

        private GroupBox _root;
        private CheckBox _isLock;
        private IntegerUpDown _x;
        private PropertyStatus _xPropertyStatus;
        private IntegerUpDown _y;
        private PropertyStatus _yPropertyStatus;
        private IntegerUpDown _width;
        private PropertyStatus _widthPropertyStatus;
        private IntegerUpDown _height;
        private PropertyStatus _heightPropertyStatus;
        private TextBlock _positionText;

        public bool IsHeightEnabled
        {
            get { return (bool)GetValue(IsHeightEnabledProperty); }
            set { SetValue(IsHeightEnabledProperty, value); }
        }

        public bool IsWidthEnabled
        {
            get { return (bool)GetValue(IsWidthEnabledProperty); }
            set { SetValue(IsWidthEnabledProperty, value); }
        }

        public IEditableGraphicsPosition GraphicsPosition
        {
            get { return (IEditableGraphicsPosition)GetValue(GraphicsPositionProperty); }
            set { SetValue(GraphicsPositionProperty, value); }
        }

        public GraphicsPositionType GraphicsPositionType
        {
            get { return (GraphicsPositionType)GetValue(GraphicsPositionTypeProperty); }
            set { SetValue(GraphicsPositionTypeProperty, value); }
        }

        private static void OnGraphicsPositionChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            GraphicsPositionBox graphicsPositionControl = sender as GraphicsPositionBox;
            if (graphicsPositionControl != null)
            {
                graphicsPositionControl.OnGraphicsPositionChanged((IEditableGraphicsPosition)e.OldValue, (IEditableGraphicsPosition)e.NewValue);
            }
        }

        /// <summary>
        /// Runs on every GraphicsPosition change, including before the template is applied.
        /// </summary>
        private void OnGraphicsPositionChanged(IEditableGraphicsPosition oldValue, IEditableGraphicsPosition newValue)
        {
            // _root is null until OnApplyTemplate runs, which then sets the DataContext itself.
            if (_root != null)
            {
                _root.DataContext = newValue;
            }

            _lastHeight = double.NaN;

            if (oldValue != null)
            {
                // An empty property name subscribes to changes of every property; the weak manager
                // lets the position object outlive this control without holding it, and removing
                // the old listener stops a replaced position from driving this control.
                PropertyChangedEventManager.RemoveListener(oldValue, this, string.Empty);
            }

            if (newValue != null)
            {
                PropertyChangedEventManager.AddListener(newValue, this, string.Empty);
            }
        }

        /// <summary>
        /// Receives every property change of the current position through the weak listener.
        /// </summary>
        private void GraphicsPositionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // While height is disabled, each width edit is copied into height, e.g. width set to
            // 40 makes height 40; the resulting "Height" change is ignored here, so there is no
            // loop.
            if (e.PropertyName == "Width" && !IsHeightEnabled)
            {
                this.GraphicsPosition.Height = this.GraphicsPosition.Width;
            }
        }

        /// <summary>
        /// The default style is keyed by this type, so the theme must supply the control template.
        /// </summary>
        static GraphicsPositionBox()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(GraphicsPositionBox), new FrameworkPropertyMetadata(typeof(GraphicsPositionBox)));
        }

        /// <summary>
        /// Handles the IsHeightEnabled toggle. Turning it off with height 30 and width 50 saves 30
        /// and sets height to 50; turning it on again writes 30 back. Nothing is saved or restored
        /// while GraphicsPosition is null.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.Property == IsHeightEnabledProperty && this.GraphicsPosition != null)
            {
                if (this.IsHeightEnabled)
                {
                    // NaN means no height was saved since the last position change, so the current
                    // height stays.
                    if (!double.IsNaN(_lastHeight))
                    {
                        this.GraphicsPosition.Height = _lastHeight;
                    }
                }
                else
                {
                    _lastHeight = this.GraphicsPosition.Height;
                    this.GraphicsPosition.Height = this.GraphicsPosition.Width;
                }
            }

            base.OnPropertyChanged(e);
        }

        public override void OnApplyTemplate()
        {
            // In design mode no parts are fetched and nothing is bound.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                int xyMinimumInt;
                // XYMinimum comes from the app settings; -7 is used when the key is missing or not
                // an integer.
                if (!int.TryParse(System.Configuration.ConfigurationManager.AppSettings["XYMinimum"], out xyMinimumInt))
                {
                    xyMinimumInt = -7;
                }

                // Each part is cast with 'as' and then used directly, so the template must supply
                // every part with the expected type.
                _root = this.GetTemplateChild("PART_Root") as GroupBox;
                _isLock = this.GetTemplateChild("PART_IsLock") as CheckBox;
                _x = this.GetTemplateChild("PART_X") as IntegerUpDown;
                // Only X and Y get the configured minimum; width and height limits come from the
                // position's MinWidth/MaxWidth bindings.
                _x.Minimum = xyMinimumInt;
                _xPropertyStatus = this.GetTemplateChild("PART_XPropertyStatus") as PropertyStatus;
                _y = this.GetTemplateChild("PART_Y") as IntegerUpDown;
                _y.Minimum = xyMinimumInt;
                _yPropertyStatus = this.GetTemplateChild("PART_YPropertyStatus") as PropertyStatus;
                _width = this.GetTemplateChild("PART_Width") as IntegerUpDown;
                _widthPropertyStatus = this.GetTemplateChild("PART_WidthPropertyStatus") as PropertyStatus;
                _height = this.GetTemplateChild("PART_Height") as IntegerUpDown;
                _heightPropertyStatus = this.GetTemplateChild("PART_HeightPropertyStatus") as PropertyStatus;
                _positionText = this.GetTemplateChild("PART_PositionText") as TextBlock;
                // The caption reads as a position for a Position and as a point for any other position
                // type.
                if (GraphicsPositionType == GraphicsPositionType.Position)
                {
                    _positionText.Text = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Themes.LocatedPosition}");
                }
                else
                {
                    _positionText.Text = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Themes.LocatedPoint}");
                }

                // Needed because OnGraphicsPositionChanged may have run while _root was still
                // null.
                _root.DataContext = GraphicsPosition;

                _x.LostFocus += IntegerUpDown_LostFocus;
                _y.LostFocus += IntegerUpDown_LostFocus;
                _width.LostFocus += IntegerUpDown_LostFocus;
                _height.LostFocus += IntegerUpDown_LostFocus;

                // All relative bindings below resolve against the root's DataContext, which the
                // parts inherit; the lock check box must be fetched before these calls because the
                // other bindings use it as a source.
                BindIsLock();
                BindX();
                BindY();
                BindWidth();
                BindHeight();
            }

            base.OnApplyTemplate();
        }

        /// <summary>
        /// An input cleared by the user is filled with its Minimum on leaving it, e.g. an emptied X
        /// becomes -7 with the default setting.
        /// </summary>
        private void IntegerUpDown_LostFocus(object sender, RoutedEventArgs e)
        {
            IntegerUpDown integerUpDown = sender as IntegerUpDown;
            if (integerUpDown != null && integerUpDown.Text == "")
            {
                integerUpDown.Text = integerUpDown.Minimum.ToString();
            }
        }

        /// <summary>
        /// Two-way, so checking the box sets IsLocked on the position.
        /// </summary>
        private void BindIsLock()
        {
            _isLock.SetBinding(CheckBox.IsCheckedProperty,
                new Binding("IsLocked")
                {
                    Mode = BindingMode.TwoWay
                });
        }

        private void BindX()
        {
            // Enabled is the inverse of the lock check box, so a checked lock disables the X
            // input.
            _x.SetBinding(IntegerUpDown.IsEnabledProperty,
                new Binding("IsChecked")
                {
                    Source = _isLock,
                    Converter = new BoolToBoolConverter()
                });
            _x.SetBinding(IntegerUpDown.ValueProperty,
                new Binding("X")
                {
                    Mode = BindingMode.TwoWay
                });

            _xPropertyStatus.SetBinding(PropertyStatus.IsEnabledProperty,
                new Binding("IsChecked")
                {
                    Source = _isLock,
                    Converter = new BoolToBoolConverter()
                });
            // Points the Csla status indicator at the position's X property; one-way, as it only
            // reads.
            _xPropertyStatus.SetBinding(PropertyStatus.PropertyProperty,
                new Binding("X")
                {
                    Mode = BindingMode.OneWay
                });
        }

        private void BindY()
        {
            // Same pattern as BindX, applied to Y.
            _y.SetBinding(IntegerUpDown.IsEnabledProperty,
                new Binding("IsChecked")
                {
                    Source = _isLock,
                    Converter = new BoolToBoolConverter()
                });
            _y.SetBinding(IntegerUpDown.ValueProperty,
                new Binding("Y")
                {
                    Mode = BindingMode.TwoWay
                });

            _yPropertyStatus.SetBinding(PropertyStatus.IsEnabledProperty,
                new Binding("IsChecked")
                {
                    Source = _isLock,
                    Converter = new BoolToBoolConverter()
                });
            _yPropertyStatus.SetBinding(PropertyStatus.PropertyProperty,
                new Binding("Y")
                {
                    Mode = BindingMode.OneWay
                });
        }

        /// <summary>
        /// Width is editable only when the lock is unchecked and IsWidthEnabled is true; the status
        /// indicator copies _width.IsEnabled, so both always agree.
        /// </summary>
        private void BindWidth()
        {
            MultiBinding widthEnabledBinding = new MultiBinding();
            widthEnabledBinding.Bindings.Add(new Binding()
            {
                Source = _isLock,
                Path = new PropertyPath(CheckBox.IsCheckedProperty),
            });
            widthEnabledBinding.Bindings.Add(new Binding()
            {
                Source = this,
                Path = new PropertyPath(GraphicsPositionBox.IsWidthEnabledProperty),
            });
            widthEnabledBinding.Converter = new MultiBoolCVT();

            _width.SetBinding(IntegerUpDown.IsEnabledProperty, widthEnabledBinding);
            _widthPropertyStatus.SetBinding(PropertyStatus.IsEnabledProperty,
                new Binding("IsEnabled")
                {
                    Source = _width
                });
            _width.SetBinding(IntegerUpDown.ValueProperty,
                new Binding("Width")
                {
                    Mode = BindingMode.TwoWay
                });
            _widthPropertyStatus.SetBinding(PropertyStatus.PropertyProperty,
                new Binding("Width")
                {
                    Mode = BindingMode.OneWay
                });

            // These relative paths resolve against the position in the DataContext, not this
            // control's own MinWidth/MaxWidth.
            _width.SetBinding(UpDownBase<int?>.MinimumProperty, new Binding("MinWidth") { Mode = BindingMode.OneWay });
            _width.SetBinding(UpDownBase<int?>.MaximumProperty, new Binding("MaxWidth") { Mode = BindingMode.OneWay });
        }

        /// <summary>
        /// Same pattern as BindWidth, gated by IsHeightEnabled; with height disabled the input
        /// stays off whatever the lock state.
        /// </summary>
        private void BindHeight()
        {
            MultiBinding heightEnabledBinding = new MultiBinding();
            heightEnabledBinding.Bindings.Add(new Binding()
            {
                Source = _isLock,
                Path = new PropertyPath(CheckBox.IsCheckedProperty),
            });
            heightEnabledBinding.Bindings.Add(new Binding()
            {
                Source = this,
                Path = new PropertyPath(GraphicsPositionBox.IsHeightEnabledProperty),
            });
            heightEnabledBinding.Converter = new MultiBoolCVT();

            _height.SetBinding(IntegerUpDown.IsEnabledProperty, heightEnabledBinding);
            _heightPropertyStatus.SetBinding(PropertyStatus.IsEnabledProperty,
                new Binding("IsEnabled")
                {
                    Source = _height
                });
            _height.SetBinding(IntegerUpDown.ValueProperty,
                new Binding("Height")
                {
                    Mode = BindingMode.TwoWay
                });
            _heightPropertyStatus.SetBinding(PropertyStatus.PropertyProperty,
                new Binding("Height")
                {
                    Mode = BindingMode.OneWay
                });

            _height.SetBinding(UpDownBase<int?>.MinimumProperty, new Binding("MinHeight") { Mode = BindingMode.OneWay });
            _height.SetBinding(UpDownBase<int?>.MaximumProperty, new Binding("MaxHeight") { Mode = BindingMode.OneWay });
        }

        /// <summary>
        /// Inverts a boolean for one-way bindings; ConvertBack is not supported.
        /// </summary>
        private class BoolToBoolConverter : IValueConverter
        {
            #region IValueConverter 成员

            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return !(bool)value;
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotImplementedException();
            }

            #endregion
        }

        /// <summary>
        /// Returns true only when values[0] (lock checked) is false and values[1] (enabled flag) is
        /// true: unlocked and enabled gives true; any other combination gives false.
        /// </summary>
        private class MultiBoolCVT : IMultiValueConverter
        {
            #region IMultiValueConverter 成员

            public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                bool isLocked = (bool)values[0];
                bool isHHEnabled = (bool)values[1];

                return !isLocked && isHHEnabled;
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotImplementedException();
            }

            #endregion
        }

        #region IWeakEventListener 成员

        /// <summary>
        /// Only PropertyChangedEventManager events are handled and reported as handled with true.
        /// </summary>
        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(PropertyChangedEventManager))
            {
                this.OnPropertyChangedWeak(sender, (PropertyChangedEventArgs)e);
                return true;
            }

            return false;
        }

        private void OnPropertyChangedWeak(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Ignores senders that are not positions.
            if (sender is IEditableGraphicsPosition)
            {
                GraphicsPositionPropertyChanged(sender, propertyChangedEventArgs);
            }
        }
        #endregion
    }
}

// Stand-in for the Extended WPF Toolkit's spin boxes: Spinner/ButtonSpinner, NumericUpDown<T>, CommonNumericUpDown<T>,
// IntegerUpDown, DoubleUpDown, and WatermarkTextBox, ColorPicker, DateTimePicker as plain WPF controls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
#if XCEED
using Xceed.Wpf.Toolkit.Primitives;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit.Primitives")]

namespace Xceed.Wpf.Toolkit
#else
using Microsoft.Windows.Controls.Primitives;

namespace Microsoft.Windows.Controls
#endif
{
    [Flags]
    public enum ValidSpinDirections
    {
        None = 0,
        Increase = 1,
        Decrease = 2
    }

    public enum SpinDirection
    {
        Increase,
        Decrease
    }

    public class SpinEventArgs : RoutedEventArgs
    {
        public SpinEventArgs(SpinDirection direction)
        {
            Direction = direction;
        }

        public SpinDirection Direction { get; private set; }
    }

    /// <summary>Raises Spin up or down, in the directions that ValidSpinDirection allows.</summary>
    public abstract class Spinner : ContentControl
    {
        public static readonly DependencyProperty ValidSpinDirectionProperty = DependencyProperty.Register("ValidSpinDirection", typeof(ValidSpinDirections), typeof(Spinner),
            new FrameworkPropertyMetadata(ValidSpinDirections.Increase | ValidSpinDirections.Decrease, (d, e) => ((Spinner)d).OnValidSpinDirectionChanged()));

        public ValidSpinDirections ValidSpinDirection
        {
            get { return (ValidSpinDirections)GetValue(ValidSpinDirectionProperty); }
            set { SetValue(ValidSpinDirectionProperty, value); }
        }

        public event EventHandler<SpinEventArgs> Spin;

        protected virtual void OnValidSpinDirectionChanged()
        {
        }

        protected virtual void OnSpin(SpinEventArgs e)
        {
            var allowed = e.Direction == SpinDirection.Increase ? ValidSpinDirections.Increase : ValidSpinDirections.Decrease;
            if ((ValidSpinDirection & allowed) == allowed)
            {
                Spin?.Invoke(this, e);
            }
        }
    }

    /// <summary>Two repeat buttons, up and down.</summary>
    [TemplatePart(Name = "PART_IncreaseButton", Type = typeof(ButtonBase))]
    [TemplatePart(Name = "PART_DecreaseButton", Type = typeof(ButtonBase))]
    public class ButtonSpinner : Spinner
    {
        private ButtonBase increase;
        private ButtonBase decrease;

        static ButtonSpinner()
        {
            var panel = new FrameworkElementFactory(typeof(UniformGrid));
            panel.SetValue(UniformGrid.ColumnsProperty, 1);
            var up = new FrameworkElementFactory(typeof(RepeatButton), "PART_IncreaseButton");
            up.SetValue(ContentControl.ContentProperty, "\u25B4");
            up.SetValue(Control.PaddingProperty, new Thickness(2, 0, 2, 0));
            panel.AppendChild(up);
            var down = new FrameworkElementFactory(typeof(RepeatButton), "PART_DecreaseButton");
            down.SetValue(ContentControl.ContentProperty, "\u25BE");
            down.SetValue(Control.PaddingProperty, new Thickness(2, 0, 2, 0));
            panel.AppendChild(down);
            TemplateProperty.OverrideMetadata(typeof(ButtonSpinner), new FrameworkPropertyMetadata(new ControlTemplate(typeof(ButtonSpinner)) { VisualTree = panel }));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (increase != null) increase.Click -= OnIncrease;
            if (decrease != null) decrease.Click -= OnDecrease;
            increase = GetTemplateChild("PART_IncreaseButton") as ButtonBase;
            decrease = GetTemplateChild("PART_DecreaseButton") as ButtonBase;
            if (increase != null) increase.Click += OnIncrease;
            if (decrease != null) decrease.Click += OnDecrease;
            OnValidSpinDirectionChanged();
        }

        private void OnIncrease(object sender, RoutedEventArgs e)
        {
            OnSpin(new SpinEventArgs(SpinDirection.Increase));
        }

        private void OnDecrease(object sender, RoutedEventArgs e)
        {
            OnSpin(new SpinEventArgs(SpinDirection.Decrease));
        }

        protected override void OnValidSpinDirectionChanged()
        {
            if (increase != null) increase.IsEnabled = (ValidSpinDirection & ValidSpinDirections.Increase) != 0;
            if (decrease != null) decrease.IsEnabled = (ValidSpinDirection & ValidSpinDirections.Decrease) != 0;
        }
    }

    /// <summary>An up-down box with a step, a value to take when empty and a display format.</summary>
    public abstract class NumericUpDown<T> : UpDownBase<T>
    {
        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register("Increment", typeof(T), typeof(NumericUpDown<T>), new FrameworkPropertyMetadata(default(T)));

        public static readonly DependencyProperty DefaultValueProperty = DependencyProperty.Register("DefaultValue", typeof(T), typeof(NumericUpDown<T>), new FrameworkPropertyMetadata(default(T)));

        public static readonly DependencyProperty FormatStringProperty = DependencyProperty.Register("FormatString", typeof(string), typeof(NumericUpDown<T>),
            new FrameworkPropertyMetadata(string.Empty, (d, e) => ((NumericUpDown<T>)d).SyncTextAndValueProperties(ValueProperty, string.Empty)));

        public T Increment
        {
            get { return (T)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }

        public T DefaultValue
        {
            get { return (T)GetValue(DefaultValueProperty); }
            set { SetValue(DefaultValueProperty, value); }
        }

        public string FormatString
        {
            get { return (string)GetValue(FormatStringProperty); }
            set { SetValue(FormatStringProperty, value); }
        }

        /// <summary>Enables the spinner buttons again for the current value and range.</summary>
        public void UpdateValidSpinDirection()
        {
            SetValidSpinDirection();
        }
    }

    /// <summary>The up-down box of a numeric type T: parsing, range clamping and stepping through the given functions.</summary>
    public abstract class CommonNumericUpDown<T> : NumericUpDown<T?> where T : struct, IFormattable, IComparable<T>
    {
        public delegate T FromText(string s, NumberStyles style, IFormatProvider provider);

        public delegate T FromDecimal(decimal d);

        private readonly FromText fromText;
        private readonly FromDecimal fromDecimal;
        private readonly Func<T, T, bool> lessThan;
        private readonly Func<T, T, bool> greaterThan;

        public static readonly DependencyProperty ParsingNumberStyleProperty = DependencyProperty.Register("ParsingNumberStyle", typeof(NumberStyles), typeof(CommonNumericUpDown<T>),
            new FrameworkPropertyMetadata(NumberStyles.Any, (d, e) => ((CommonNumericUpDown<T>)d).SyncTextAndValueProperties(TextProperty, ((CommonNumericUpDown<T>)d).Text)));

        public static readonly DependencyProperty DisplayDefaultValueOnEmptyTextProperty = DependencyProperty.Register("DisplayDefaultValueOnEmptyText", typeof(bool), typeof(CommonNumericUpDown<T>), new FrameworkPropertyMetadata(false));

        public NumberStyles ParsingNumberStyle
        {
            get { return (NumberStyles)GetValue(ParsingNumberStyleProperty); }
            set { SetValue(ParsingNumberStyleProperty, value); }
        }

        /// <summary>Whether emptied text gives DefaultValue rather than no value.</summary>
        public bool DisplayDefaultValueOnEmptyText
        {
            get { return (bool)GetValue(DisplayDefaultValueOnEmptyTextProperty); }
            set { SetValue(DisplayDefaultValueOnEmptyTextProperty, value); }
        }

        protected CommonNumericUpDown(FromText fromText, FromDecimal fromDecimal, Func<T, T, bool> fromLowerThan, Func<T, T, bool> fromGreaterThan)
        {
            this.fromText = fromText;
            this.fromDecimal = fromDecimal;
            lessThan = fromLowerThan;
            greaterThan = fromGreaterThan;
        }

        /// <summary>Sets the step and range defaults of a derived control type.</summary>
        protected static void UpdateMetadata(Type type, T? increment, T? minValue, T? maxValue)
        {
            DefaultStyleKeyProperty.OverrideMetadata(type, new FrameworkPropertyMetadata(type));
            IncrementProperty.OverrideMetadata(type, new FrameworkPropertyMetadata(increment));
            MinimumProperty.OverrideMetadata(type, new FrameworkPropertyMetadata(minValue));
            MaximumProperty.OverrideMetadata(type, new FrameworkPropertyMetadata(maxValue));
        }

        protected abstract T IncrementValue(T value, T increment);

        protected abstract T DecrementValue(T value, T increment);

        protected override T? CoerceValue(T? value)
        {
            if (value == null)
            {
                return null;
            }
            var v = value.Value;
            if (Minimum.HasValue && lessThan(v, Minimum.Value))
            {
                return Minimum;
            }
            if (Maximum.HasValue && greaterThan(v, Maximum.Value))
            {
                return Maximum;
            }
            return v;
        }

        protected override void OnIncrement()
        {
            Step(v => IncrementValue(v, Increment ?? default(T)));
        }

        protected override void OnDecrement()
        {
            Step(v => DecrementValue(v, Increment ?? default(T)));
        }

        private void Step(Func<T, T> step)
        {
            var next = Value.HasValue ? step(Value.Value) : DefaultValue ?? default(T);
            SetCurrentValue(ValueProperty, (T?)next);
        }

        protected override T? ConvertTextToValue(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return DisplayDefaultValueOnEmptyText ? DefaultValue : null;
            }
            try
            {
                return fromText(text.Trim(), ParsingNumberStyle, CultureInfo);
            }
            catch (FormatException)
            {
                // "1.0" for a whole-number type: read as a decimal, then converted
                return fromDecimal(decimal.Parse(text.Trim(), ParsingNumberStyle, CultureInfo));
            }
        }

        protected override string ConvertValueToText()
        {
            return Value.HasValue ? Value.Value.ToString(FormatString, CultureInfo) : string.Empty;
        }

        protected override void SetValidSpinDirection()
        {
            if (Spinner == null)
            {
                return;
            }
            var directions = ValidSpinDirections.None;
            if (!Value.HasValue || !Maximum.HasValue || lessThan(Value.Value, Maximum.Value))
            {
                directions |= ValidSpinDirections.Increase;
            }
            if (!Value.HasValue || !Minimum.HasValue || greaterThan(Value.Value, Minimum.Value))
            {
                directions |= ValidSpinDirections.Decrease;
            }
            Spinner.ValidSpinDirection = directions;
        }
    }

    public class IntegerUpDown : CommonNumericUpDown<int>
    {
        static IntegerUpDown()
        {
            UpdateMetadata(typeof(IntegerUpDown), 1, int.MinValue, int.MaxValue);
        }

        public IntegerUpDown()
            : base(int.Parse, decimal.ToInt32, (a, b) => a < b, (a, b) => a > b)
        {
        }

        protected override int IncrementValue(int value, int increment)
        {
            return value + increment;
        }

        protected override int DecrementValue(int value, int increment)
        {
            return value - increment;
        }
    }

    public class DoubleUpDown : CommonNumericUpDown<double>
    {
        static DoubleUpDown()
        {
            UpdateMetadata(typeof(DoubleUpDown), 1d, double.NegativeInfinity, double.PositiveInfinity);
        }

        public DoubleUpDown()
            : base(double.Parse, decimal.ToDouble, (a, b) => a < b, (a, b) => a > b)
        {
        }

        protected override double IncrementValue(double value, double increment)
        {
            return value + increment;
        }

        protected override double DecrementValue(double value, double increment)
        {
            return value - increment;
        }
    }

    /// <summary>A text box that shows Watermark while it is empty.</summary>
    public class WatermarkTextBox : TextBox
    {
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register("Watermark", typeof(object), typeof(WatermarkTextBox),
            new FrameworkPropertyMetadata(null, (d, e) => ((WatermarkTextBox)d).ShowWatermark()));

        public object Watermark
        {
            get { return GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            ShowWatermark();
        }

        private void ShowWatermark()
        {
            if (Watermark == null || !string.IsNullOrEmpty(Text))
            {
                ClearValue(BackgroundProperty);
                return;
            }
            var brush = new VisualBrush(new TextBlock { Text = Watermark.ToString(), Foreground = Brushes.Gray, Margin = new Thickness(2, 0, 0, 0) })
            {
                AlignmentX = AlignmentX.Left,
                Stretch = Stretch.None
            };
            SetCurrentValue(BackgroundProperty, brush);
        }
    }

    /// <summary>Picks a colour from a drop-down list of the named colours.</summary>
    public class ColorPicker : ComboBox
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(Color), typeof(ColorPicker),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((ColorPicker)d).SelectedValue = e.NewValue));

        public ColorPicker()
        {
            foreach (var property in typeof(Colors).GetProperties())
            {
                Items.Add(new ComboBoxItem { Content = property.Name, Tag = property.GetValue(null, null), Background = new SolidColorBrush((Color)property.GetValue(null, null)) });
            }
            SelectedValuePath = "Tag";
        }

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectedValue is Color color)
            {
                SetCurrentValue(SelectedColorProperty, color);
            }
        }
    }

    /// <summary>A date picker whose Value carries the date (and keeps the time of day it had).</summary>
    public class DateTimePicker : DatePicker
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(DateTime?), typeof(DateTimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((DateTimePicker)d).SelectedDate = (DateTime?)e.NewValue));

        public DateTime? Value
        {
            get { return (DateTime?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        protected override void OnSelectedDateChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectedDateChanged(e);
            var date = SelectedDate;
            var old = Value;
            if (date != null && old != null && date.Value.Date != old.Value.Date)
            {
                date = date.Value.Date + old.Value.TimeOfDay;
            }
            if (date != old)
            {
                SetCurrentValue(ValueProperty, date);
            }
        }
    }
}

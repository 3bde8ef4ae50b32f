// Stand-in for the Extended WPF Toolkit's InputBase and UpDownBase<T> (namespace ...Primitives): a text box with a
// spinner, whose Text and Value follow each other through ConvertTextToValue/ConvertValueToText.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
#if XCEED
using Xceed.Wpf.Toolkit;

namespace Xceed.Wpf.Toolkit.Primitives
#else
using Microsoft.Windows.Controls;

namespace Microsoft.Windows.Controls.Primitives
#endif
{
    public abstract class InputBase : Control
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(InputBase),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((InputBase)d).OnTextChanged((string)e.OldValue, (string)e.NewValue)));

        public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(InputBase), new FrameworkPropertyMetadata(TextAlignment.Left));

        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(InputBase), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty CultureInfoProperty = DependencyProperty.Register("CultureInfo", typeof(CultureInfo), typeof(InputBase), new FrameworkPropertyMetadata(CultureInfo.CurrentCulture));

        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register("Watermark", typeof(object), typeof(InputBase), new FrameworkPropertyMetadata(null));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public CultureInfo CultureInfo
        {
            get { return (CultureInfo)GetValue(CultureInfoProperty); }
            set { SetValue(CultureInfoProperty, value); }
        }

        public object Watermark
        {
            get { return GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        protected virtual void OnTextChanged(string previousValue, string currentValue)
        {
        }
    }

    [TemplatePart(Name = "PART_TextBox", Type = typeof(TextBox))]
    [TemplatePart(Name = "PART_Spinner", Type = typeof(Spinner))]
    public abstract class UpDownBase<T> : InputBase
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(T), typeof(UpDownBase<T>),
            new FrameworkPropertyMetadata(default(T), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((UpDownBase<T>)d).OnValueChanged((T)e.OldValue, (T)e.NewValue),
                (d, v) => ((UpDownBase<T>)d).CoerceValue((T)v)));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(T), typeof(UpDownBase<T>),
            new FrameworkPropertyMetadata(default(T), (d, e) => ((UpDownBase<T>)d).OnRangeChanged()));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(T), typeof(UpDownBase<T>),
            new FrameworkPropertyMetadata(default(T), (d, e) => ((UpDownBase<T>)d).OnRangeChanged()));

        public static readonly DependencyProperty AllowSpinProperty = DependencyProperty.Register("AllowSpin", typeof(bool), typeof(UpDownBase<T>), new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty ShowButtonSpinnerProperty = DependencyProperty.Register("ShowButtonSpinner", typeof(bool), typeof(UpDownBase<T>), new FrameworkPropertyMetadata(true));

        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(UpDownBase<T>));

        private bool syncing;
        private Spinner spinner;

        static UpDownBase()
        {
            TemplateProperty.OverrideMetadata(typeof(UpDownBase<T>), new FrameworkPropertyMetadata(CreateTemplate()));
        }

        /// <summary>A text box beside a button spinner, for a control that has no style of its own.</summary>
        private static ControlTemplate CreateTemplate()
        {
            var grid = new FrameworkElementFactory(typeof(DockPanel));
            var buttons = new FrameworkElementFactory(typeof(ButtonSpinner), "PART_Spinner");
            buttons.SetValue(DockPanel.DockProperty, Dock.Right);
            buttons.SetBinding(UIElement.VisibilityProperty, new Binding("ShowButtonSpinner") { RelativeSource = RelativeSource.TemplatedParent, Converter = new BooleanToVisibilityConverter() });
            grid.AppendChild(buttons);
            var text = new FrameworkElementFactory(typeof(WatermarkTextBox), "PART_TextBox");
            text.SetBinding(TextBox.TextProperty, new Binding("Text") { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            text.SetBinding(TextBox.TextAlignmentProperty, new Binding("TextAlignment") { RelativeSource = RelativeSource.TemplatedParent });
            text.SetBinding(TextBox.IsReadOnlyProperty, new Binding("IsReadOnly") { RelativeSource = RelativeSource.TemplatedParent });
            text.SetBinding(WatermarkTextBox.WatermarkProperty, new Binding("Watermark") { RelativeSource = RelativeSource.TemplatedParent });
            grid.AppendChild(text);
            return new ControlTemplate(typeof(UpDownBase<T>)) { VisualTree = grid };
        }

        public T Value
        {
            get { return (T)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public T Minimum
        {
            get { return (T)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public T Maximum
        {
            get { return (T)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        private void OnRangeChanged()
        {
            CoerceValue(ValueProperty);
            SetValidSpinDirection();
        }

        public bool AllowSpin
        {
            get { return (bool)GetValue(AllowSpinProperty); }
            set { SetValue(AllowSpinProperty, value); }
        }

        public bool ShowButtonSpinner
        {
            get { return (bool)GetValue(ShowButtonSpinnerProperty); }
            set { SetValue(ShowButtonSpinnerProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<object> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        protected TextBox TextBox { get; private set; }

        protected Spinner Spinner
        {
            get { return spinner; }
            private set
            {
                if (spinner != null)
                {
                    spinner.Spin -= OnSpinnerSpin;
                }
                spinner = value;
                if (spinner != null)
                {
                    spinner.Spin += OnSpinnerSpin;
                }
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            TextBox = (GetTemplateChild("PART_TextBox") ?? GetTemplateChild("TextBox")) as TextBox;
            Spinner = (GetTemplateChild("PART_Spinner") ?? GetTemplateChild("Spinner")) as Spinner;
            SetValidSpinDirection();
        }

        private void OnSpinnerSpin(object sender, SpinEventArgs e)
        {
            OnSpin(e);
        }

        protected virtual void OnSpin(SpinEventArgs e)
        {
            if (!AllowSpin || IsReadOnly)
            {
                return;
            }
            if (e.Direction == SpinDirection.Increase)
            {
                OnIncrement();
            }
            else
            {
                OnDecrement();
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Handled || !AllowSpin || IsReadOnly)
            {
                return;
            }
            if (e.Key == Key.Up)
            {
                OnIncrement();
                e.Handled = true;
            }
            else if (e.Key == Key.Down)
            {
                OnDecrement();
                e.Handled = true;
            }
        }

        protected override void OnTextChanged(string previousValue, string currentValue)
        {
            base.OnTextChanged(previousValue, currentValue);
            SyncTextAndValueProperties(TextProperty, currentValue);
        }

        protected virtual void OnValueChanged(T oldValue, T newValue)
        {
            ValidateValue(newValue);
            SyncTextAndValueProperties(ValueProperty, string.Empty);
            SetValidSpinDirection();
            RaiseEvent(new RoutedPropertyChangedEventArgs<object>(oldValue, newValue, ValueChangedEvent));
        }

        /// <summary>Puts the value from the text (when Text changed) or the text from the value.</summary>
        protected void SyncTextAndValueProperties(DependencyProperty property, string text)
        {
            if (syncing)
            {
                return;
            }
            syncing = true;
            try
            {
                if (property == TextProperty)
                {
                    T value;
                    if (TryConvertText(text, out value))
                    {
                        SetCurrentValue(ValueProperty, value);
                    }
                }
                else
                {
                    SetCurrentValue(TextProperty, ConvertValueToText());
                }
            }
            finally
            {
                syncing = false;
            }
        }

        private bool TryConvertText(string text, out T value)
        {
            try
            {
                value = ConvertTextToValue(text);
                return true;
            }
            catch (FormatException)
            {
            }
            catch (OverflowException)
            {
            }
            value = default(T);
            return false;
        }

        protected virtual T CoerceValue(T value)
        {
            return value;
        }

        protected virtual void ValidateValue(T value)
        {
        }

        /// <summary>Which spinner buttons work; both by default.</summary>
        protected virtual void SetValidSpinDirection()
        {
            if (Spinner != null)
            {
                Spinner.ValidSpinDirection = ValidSpinDirections.Increase | ValidSpinDirections.Decrease;
            }
        }

        protected abstract void OnIncrement();

        protected abstract void OnDecrement();

        protected abstract T ConvertTextToValue(string text);

        protected abstract string ConvertValueToText();
    }
}

/*
 * Numeric text input on the NumericUpDown<T> base, in which DataType selects the range, default,
 * step and spin behaviour from NumericState, narrowed by the control's own Minimum and Maximum.
 * Typed and pasted text is first spliced into the current text at the selection and checked
 * against the type's character rules. If it is out of range, the box text is replaced by the
 * violated bound and pushed straight to the binding source. Between BeginInit and EndInit, or
 * while IsSourceChanging is true, value and DataType reactions are suppressed and then replayed
 * once. The concrete DataInputBox keeps string values and parses them as doubles to clamp and step
 * them.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using FenviDor.Hmi;
using Microsoft.Windows.Controls;
using Microsoft.Windows.Controls.Primitives;
using TextBox = System.Windows.Controls.TextBox;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// Subclasses supply the range check and the text/value conversions; this base does the input
    /// filtering and the deferred-change batch.
    /// </summary>
    public abstract class DataInputBox<T> : NumericUpDown<T>
    {
        #region Fields

        /// <summary>
        /// Writing true starts the same batch as BeginInit; writing false ends it and replays the
        /// changes held back in between.
        /// </summary>
        public static readonly DependencyProperty IsSourceChangingProperty =
            DependencyProperty.Register("IsSourceChanging", typeof(Boolean), typeof(DataInputBox<T>),
                                        new FrameworkPropertyMetadata(Torvoto.Boxes.False,
                                        new PropertyChangedCallback(DataInputBox<T>.OnIsSourceChangingPropertyChanged)));

        public static readonly DependencyProperty DataTypeProperty =
            DependencyProperty.Register("DataType", typeof(DataType), typeof(DataInputBox<T>),
            new FrameworkPropertyMetadata(OnDataTypeChanged));

        /// <summary>
        /// While true, OnValueChanged and OnDataTypeChanged return at once.
        /// </summary>
        private bool _initing;
        /// <summary>
        /// Captured when a batch starts and passed as the old values when it ends.
        /// </summary>
        private T _oldValue;
        private DataType _oldDataType;

        /// <summary>
        /// Set by the static ValidateValue when the last coerced value reached a bound;
        /// SetValidSpinDirection reads them.
        /// </summary>
        protected bool isMaximun;
        protected bool isMinimun;

        #endregion

        #region Properties

        public Boolean IsSourceChanging
        {
            get { return (Boolean)GetValue(IsSourceChangingProperty); }
            set { SetValue(IsSourceChangingProperty, value); }
        }

        private static void OnIsSourceChangingPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var dataInputBox = sender as DataInputBox<T>;
            if (sender as DataInputBox<T> == null)
                throw new ArgumentNullException("dataInputBox");
            dataInputBox.OnIsSourceChangingPropertyChanged((Boolean)e.NewValue);
        }

        private void OnIsSourceChangingPropertyChanged(Boolean newValue)
        {
            if (newValue)
                this.BeginSourceChanging();
            else
                this.EndSourceChanging();
        }

        public DataType DataType
        {
            get { return (DataType)GetValue(DataTypeProperty); }
            set { SetValue(DataTypeProperty, value); }
        }
        #endregion

        #region Methods

        protected abstract Boolean IsOutNumericRange(string text, out string newText);

        private static void OnDataTypeChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DataInputBox<T> dataInputBox = o as DataInputBox<T>;
            if (dataInputBox != null)
                dataInputBox.OnDataTypeChanged((DataType)e.OldValue, (DataType)e.NewValue);
        }

        /// <summary>
        /// Outside a batch, E gets left alignment with no spinner and no spinning, and every other
        /// type gets right alignment with spinning. Value is then revalidated against the new
        /// type's range.
        /// </summary>
        protected virtual void OnDataTypeChanged(DataType oldValue, DataType newValue)
        {
            if (_initing)
                return;

            SetCurrentValue(TextAlignmentProperty, newValue == DataType.E ? TextAlignment.Left : TextAlignment.Right);
            SetCurrentValue(UpDownBase<string>.ShowButtonSpinnerProperty, newValue != DataType.E);
            SetCurrentValue(UpDownBase<string>.AllowSpinProperty, newValue != DataType.E);
            this.ValidateValue(Value);
        }

        /// <summary>
        /// Clamps a value to the type's range narrowed by the caller's bounds. NaN means not given:
        /// a NaN value takes the default, and a NaN bound takes the type's own limit. Caller bounds
        /// can only narrow the range. Example for DW (0 to 9999) with minimum 10 and maximum NaN:
        /// 12.6 becomes 13 and is kept; 5 becomes 10 with isMinimun set; 20000 becomes 9999 with
        /// isMaximun set.
        /// </summary>
        protected static Double ValidateValue(DataType dataType, Double dValue, Double dDefaultValue,
            Double dMinimumValue, Double dMaximumValue, out Boolean isMaximun, out Boolean isMinimun)
        {
            Double defaultValue = NumericState.GetDefaultValue(dataType);
            Double minimumValue = NumericState.GetMinimum(dataType);
            Double maximumValue = NumericState.GetMaximum(dataType);

            Double defaultTargetValue = double.IsNaN(dDefaultValue) ? defaultValue : dDefaultValue;

            Double targetMinimumValue = double.IsNaN(dMinimumValue) ? minimumValue : dMinimumValue;
            if (targetMinimumValue < minimumValue)
                targetMinimumValue = minimumValue;
            Double targetMaximumValue = double.IsNaN(dMaximumValue) ? maximumValue : dMaximumValue;
            if (targetMaximumValue > maximumValue)
                targetMaximumValue = maximumValue;

            Double targetValue = double.IsNaN(dValue) ? defaultTargetValue : dValue;

            switch (dataType)
            {
                case DataType.UD:
                case DataType.DD:
                case DataType.UW:
                case DataType.DW:
                case DataType.UL:
                case DataType.DL:
                case DataType.LONG:
                case DataType.ULONG:
                case DataType.L:
                case DataType.REAL:
                case DataType.ULL:
                case DataType.LL:
                    // Math.Round rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4, before
                    // the shared clamp below.
                    targetValue = Math.Round(targetValue);
                    goto case DataType.I;
                case DataType.I:
                case DataType.F:
                case DataType.E:
                    isMinimun = false;
                    isMaximun = false;

                    // Because the comparisons are <= and >=, a value sitting exactly on a bound
                    // also sets its flag, which later disables spinning toward that bound.
                    if (targetValue <= targetMinimumValue)
                    {
                        targetValue = targetMinimumValue;
                        isMinimun = true;
                    }
                    else if (targetValue >= targetMaximumValue)
                    {
                        targetValue = targetMaximumValue;
                        isMaximun = true;
                    }

                    return targetValue;
                default:
                    throw new ArgumentOutOfRangeException("dataType");
            }
        }

        /// <summary>
        /// The order matters: the coercion sets the bound flags that SetValidSpinDirection then
        /// reads.
        /// </summary>
        protected override void ValidateValue(T value)
        {
            Value = CoerceValue(value);
            SetValidSpinDirection();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.SyncTextAndValueProperties(UpDownBase<T>.ValueProperty, string.Empty);


            // Pasting does not arrive through OnPreviewTextInput, so it gets its own handler that
            // applies the same rules.
            DataObject.AddPastingHandler(this, PastingEventHandler);
        }


        /// <summary>
        /// Builds the text that would result from the input replacing the selection. The keystroke
        /// is rejected if that text breaks the type's character rules. If it is out of range, the
        /// box shows the bound instead. Example: text "12" with the caret at the end and "3" typed
        /// gives "123".
        /// </summary>
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            TextBox textBox = this.TextBox;
            if (textBox != null)
            {
                string text = null;

                int index = textBox.SelectionStart;
                int length = textBox.SelectionLength;

                // When the selection runs to the end of the text, there is no tail to append.
                if (index + length < textBox.Text.Length)
                    text = string.Format("{0}{1}{2}", textBox.Text.Substring(0, index), e.Text,
                                         textBox.Text.Substring(index + length));
                else
                    text = string.Format("{0}{1}", textBox.Text.Substring(0, index), e.Text);

                // A trailing non-digit gets a 0 appended so the partial entry can still be
                // checked: "-" is checked as "-0" and "1." as "1.0".
                if (!string.IsNullOrWhiteSpace(text) && !Char.IsNumber(text.Last()))
                    text += "0";

                if (!IsVaildText(text))
                    e.Handled = true;
                else
                {
                    string newText;
                    if (IsOutNumericRange(text, out newText))
                    {
                        // The typed character is dropped and the box shows the bound. The caret is
                        // placed at the attempted text's length, and the binding source is updated
                        // at once.
                        e.Handled = true;
                        textBox.SetCurrentValue(TextBox.TextProperty, newText);
                        textBox.Select(text.Length, 0);
                        UpdateTextSource();
                    }
                }
            }

            // The base still runs even when e.Handled was set above.
            base.OnPreviewTextInput(e);
        }

        /// <summary>
        /// Applies the same splice, character check and clamp as typed input, with the pasted
        /// string in place of one keystroke. Non-string data is refused.
        /// </summary>
        private void PastingEventHandler(object sender, DataObjectPastingEventArgs e)
        {
            TextBox textBox = this.TextBox;
            if (e.DataObject.GetDataPresent(typeof(System.String)))
            {
                string text = (string)e.DataObject.GetData(typeof(string));

                int index = textBox.SelectionStart;
                int length = textBox.SelectionLength;
                if (index + length < textBox.Text.Length)
                    text = textBox.Text.Substring(0, index) + text + textBox.Text.Substring(index + length);
                else
                    text = textBox.Text.Substring(0, index) + text;

                if (!string.IsNullOrWhiteSpace(text) && !Char.IsNumber(text.Last()))
                    text += "0";

                if (!IsVaildText(text))
                    e.CancelCommand();
                else
                {
                    string newText;
                    if (IsOutNumericRange(text, out newText))
                    {
                        e.CancelCommand();
                        textBox.SetCurrentValue(TextBox.TextProperty, newText);
                        textBox.Select(text.Length, 0);
                        UpdateTextSource();
                    }
                }
            }
            else
                e.CancelCommand();
        }

        private Boolean IsVaildText(String text)
        {
            DataType dataType = DataType;
            switch (dataType)
            {
                case DataType.UD:
                case DataType.DD:
                case DataType.UW:
                case DataType.DW:
                    return text.All(c => char.IsNumber(c));
                case DataType.I:
                case DataType.F:
                    double dValue;
                    return double.TryParse(text, out dValue);
                case DataType.UL:
                case DataType.DL:
                    if (text[0] == '-')
                        text = text.Substring(1);
                    return text.All(c => char.IsNumber(c));
                case DataType.ULONG:
                case DataType.LONG:
                    throw new NotSupportedException();
                default:
                    return true;
            }
        }

        private void UpdateTextSource()
        {
            // Pushes the TextBox text to its binding source now rather than when the binding would
            // normally update.
            BindingOperations.GetBindingExpression(TextBox, TextBox.TextProperty).UpdateSource();
        }

        #endregion

        #region Init

        public override void BeginInit()
        {
            base.BeginInit();
            this.BeginSourceChanging();
        }

        public override void EndInit()
        {
            base.EndInit();
            this.EndSourceChanging();
        }

        /// <summary>
        /// VerifyAccess requires the calling thread to own the control.
        /// </summary>
        private void BeginSourceChanging()
        {
            VerifyAccess();
            this._initing = true;

            this._oldDataType = DataType;
            this._oldValue = this.Value;
        }
        /// <summary>
        /// Replays the held-back value change first, then the DataType change, which revalidates
        /// Value under the final type.
        /// </summary>
        private void EndSourceChanging()
        {
            VerifyAccess();
            this._initing = false;

            this.OnValueChanged(_oldValue, Value);
            this.OnDataTypeChanged(_oldDataType, DataType);
        }

        /// <summary>
        /// Inside a batch the base is not told about value changes; EndSourceChanging reports one
        /// change from the start value.
        /// </summary>
        protected override void OnValueChanged(T oldValue, T newValue)
        {
            if (_initing)
                return;
            base.OnValueChanged(oldValue, newValue);
        }


        #endregion
    }

    /// <summary>
    /// String-valued box: the value is stored as text and parsed as a double whenever it is clamped
    /// or stepped.
    /// </summary>
    public class DataInputBox : DataInputBox<string>
    {
        static DataInputBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DataInputBox), new FrameworkPropertyMetadata(typeof(DataInputBox)));
            // The spinner is off by default; OnDataTypeChanged switches it on for types other than
            // E once outside a batch.
            UpDownBase<string>.ShowButtonSpinnerProperty.OverrideMetadata(typeof(DataInputBox), new FrameworkPropertyMetadata(false));
            UpDownBase<string>.AllowSpinProperty.OverrideMetadata(typeof(DataInputBox), new FrameworkPropertyMetadata(false));
        }

        #region Methods

        /// <summary>
        /// Text for E is taken as it is. Empty text gives DefaultValue, and numeric text is
        /// clamped. Any other text puts the current Value back into the box and keeps it. Example
        /// for DW with no bounds: "123.6" becomes "124", and "abc" reverts to the old value.
        /// </summary>
        protected override string ConvertTextToValue(string text)
        {
            if (DataType == DataType.E)
                return text;

            string oResult;
            if (string.IsNullOrEmpty(text))
                oResult = DefaultValue;
            else
            {
                double dResult;
                if (double.TryParse(text, out dResult))
                    oResult = CoerceValue(dResult.ToString());
                else
                {
                    SetCurrentValue(TextProperty, ConvertValueToText());
                    oResult = Value;
                }
            }
            return oResult;
        }

        protected override string ConvertValueToText()
        {
            if (Value == null)
                return string.Empty;
            return Value;
        }

        /// <summary>
        /// Any string that does not parse becomes NaN, which ValidateValue treats as the type
        /// default for the value and the type limit for a bound. So an empty Minimum means the
        /// type's own minimum.
        /// </summary>
        protected override string CoerceValue(string value)
        {
            double dDefaultValue;
            if (!double.TryParse(DefaultValue, out dDefaultValue))
                dDefaultValue = double.NaN;

            double dValue;
            if (!double.TryParse(value, out dValue))
                dValue = double.NaN;

            double dMinimum;
            if (!double.TryParse(Minimum, out dMinimum))
                dMinimum = double.NaN;

            double dMaximum;
            if (!double.TryParse(Maximum, out dMaximum))
                dMaximum = double.NaN;

            switch (DataType)
            {
                case DataType.UD:
                case DataType.DD:
                case DataType.UW:
                case DataType.DW:
                case DataType.UL:
                case DataType.DL:
                case DataType.F:
                case DataType.I:
                case DataType.LL:
                case DataType.ULL:
                    // Also sets isMaximun and isMinimun. The clamped double is turned back into a
                    // string in the current culture.
                    return DataInputBox<String>.ValidateValue(DataType, dValue, dDefaultValue, dMinimum, dMaximum, out isMaximun, out isMinimun).ToString();
                case DataType.E:
                    // The value passes through unchecked, and the bound flags keep their earlier
                    // state.
                    return value;
                default:
                    throw new NotSupportedException("Invaild DataType.");
            }
        }

        /// <summary>
        /// Steps down from Value; if Value does not parse, it steps from DefaultValue, and failing
        /// that from the type default. The result goes through ValidateValue, so it is clamped and
        /// the spin flags are refreshed. Example for DW with Value "0": 0 - 1 = -1, which clamps to
        /// 0 and disables Decrease.
        /// </summary>
        protected override void OnDecrement()
        {
            double defaultValue = NumericState.GetDefaultValue(DataType);
            double increment = NumericState.GetIncrement(DataType);

            double val;
            if (double.TryParse(DefaultValue, out val))
                defaultValue = val;
            if (double.TryParse(Value, out val))
                defaultValue = val;

            // ReadLocalValue only sees a value set on this instance, so an Increment coming from a
            // style or default does not replace the type's step.
            if (ReadLocalValue(IncrementProperty) != DependencyProperty.UnsetValue && !string.IsNullOrEmpty(Increment) &&
                double.TryParse(Increment, out val))
                increment = val;

            ValidateValue((defaultValue - increment).ToString());
        }

        /// <summary>
        /// Mirror of OnDecrement that adds the step. For F with Value "1.5", it gives 1.51.
        /// </summary>
        protected override void OnIncrement()
        {
            double defaultValue = NumericState.GetDefaultValue(DataType);
            double increment = NumericState.GetIncrement(DataType);

            double val;
            if (double.TryParse(DefaultValue, out val))
                defaultValue = val;
            if (double.TryParse(Value, out val))
                defaultValue = val;

            if (ReadLocalValue(IncrementProperty) != DependencyProperty.UnsetValue && !string.IsNullOrEmpty(Increment) &&
                double.TryParse(Increment, out val))
                increment = val;

            ValidateValue((defaultValue + increment).ToString());
        }

        /// <summary>
        /// Both directions are allowed when spinning is on and the last coercion reached neither
        /// bound. A value on the maximum leaves only Decrease.
        /// </summary>
        protected override void SetValidSpinDirection()
        {
            ValidSpinDirections validDirections = ValidSpinDirections.None;
            if (AllowSpin)
            {
                if (!isMaximun)
                    validDirections |= ValidSpinDirections.Increase;
                if (!isMinimun)
                    validDirections |= ValidSpinDirections.Decrease;
            }

            if (Spinner != null)
                Spinner.ValidSpinDirection = validDirections;
        }

        /// <summary>
        /// Compares the parsed text with the effective range: Minimum and Maximum where they parse
        /// and lie inside the type's limits, otherwise the type's limits. Returns the violated
        /// bound as text. Example for DW with Maximum "500": "600" gives true with "500", and "-3"
        /// gives true with "0".
        /// </summary>
        protected override Boolean IsOutNumericRange(string text, out string newText)
        {
            string sMinValue = Minimum;
            string sMaxValue = Maximum;
            var min = NumericState.GetMinimum(DataType);
            var max = NumericState.GetMaximum(DataType);
            // Text that does not parse as a number is not range checked. IsVaildText lets
            // some types through without parsing them.
            double curr;
            if (!double.TryParse(text, out curr))
            {
                newText = null;
                return false;
            }
            // A failed TryParse leaves 0 in min, so this fallback covers unparsable bounds as well
            // as bounds wider than the type's own.
            if (!double.TryParse(sMinValue, out min) || min < NumericState.GetMinimum(DataType))
                min = NumericState.GetMinimum(DataType);
            if (!double.TryParse(sMaxValue, out max) || max > NumericState.GetMaximum(DataType))
                max = NumericState.GetMaximum(DataType);
            if (curr < min)
            {
                newText = min.ToString();
                return true;
            }
            else if (curr > max)
            {
                newText = max.ToString();
                return true;
            }
            else
            {
                newText = null;
                return false;
            }
        }
        #endregion

        #region Init
        #endregion
    }
}

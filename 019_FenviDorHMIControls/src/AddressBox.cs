/*
 * Numeric spin box for unsigned 32-bit addresses, typed and shown in octal, decimal or hexadecimal
 * according to HexType. A typed character is accepted only if the text it would produce parses in
 * that radix and falls within Minimum and Maximum. Paste, the context menu and input methods are
 * switched off so that typing goes through that check. The base class's text and value conversions
 * are overridden to use the same radix, and changing HexType re-renders the current value.
 * Out-of-range values are clamped both when parsed and when validated.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Microsoft.Windows.Controls;
using Microsoft.Windows.Controls.Primitives;
using FenviDor.Hmi.Device.Configuration;
using System.ComponentModel;

namespace FenviDor.HMI.Controls
{
    [TemplatePart(Name = "PART_Root", Type = typeof(Grid))]
    [TemplatePart(Name = "Spinner", Type = typeof(ButtonSpinner))]
    [TemplatePart(Name = "TextBox", Type = typeof(WatermarkTextBox))]
    public class AddressBox : NumericUpDown<uint?>
    {
        Grid _root;

        static AddressBox()
        {

            DefaultStyleKeyProperty.OverrideMetadata(typeof(AddressBox), new FrameworkPropertyMetadata(typeof(AddressBox)));

            // The defaults cover the whole uint range, step by 1 and start an empty box at 0.
            DefaultValueProperty.OverrideMetadata(typeof(AddressBox), new FrameworkPropertyMetadata((uint)0));
            IncrementProperty.OverrideMetadata(typeof(AddressBox), new FrameworkPropertyMetadata((uint)1));
            MaximumProperty.OverrideMetadata(typeof(AddressBox), new FrameworkPropertyMetadata(uint.MaxValue));
            MinimumProperty.OverrideMetadata(typeof(AddressBox), new FrameworkPropertyMetadata((uint)0));




        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // At design time the text box keeps its default paste, menu and input method
            // behaviour.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                _root = GetTemplateChild("PART_Root") as Grid;

                // This matches the upper-case hexadecimal digits produced by ConvertValueToText.
                TextBox.CharacterCasing = CharacterCasing.Upper;
                // The CanExecute handler marks the query handled while leaving CanExecute false.
                // That disables Paste, so pasted text cannot skip the check in OnPreviewTextInput.
                TextBox.CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, null, (d, e) => { e.Handled = true; }));
                TextBox.SetValue(ContextMenuService.ContextMenuProperty, null);
                TextBox.SetValue(InputMethod.IsInputMethodEnabledProperty, false);
            }
        }

        protected override void OnPreviewTextInput(System.Windows.Input.TextCompositionEventArgs e)
        {
            // Input from anything other than a TextBox is passed to the base handler unchecked.
            TextBox tb = e.OriginalSource as TextBox;
            if (tb != null)
            {
                string str = null;
                int selectionStart = tb.SelectionStart;
                int selectionLength = tb.SelectionLength;

                // Builds the text as it would read once the typed text replaces the selection. For
                // example, "1F" with the caret at 1 and "A" typed gives "1AF". When the selection
                // runs to the end, there is no tail to append.
                if (selectionStart + selectionLength < tb.Text.Length)
                {
                    str = string.Format("{0}{1}{2}",
                        tb.Text.Substring(0, selectionStart),
                        e.Text,
                        tb.Text.Substring(selectionStart + selectionLength));
                }
                else
                {
                    str = string.Format("{0}{1}", tb.Text.Substring(0, selectionStart), e.Text);
                }

                // The TextBox drops input marked as handled, and the base handler runs either way.
                if (!CheckIsValid(str))
                {
                    e.Handled = true;
                }
            }

            base.OnPreviewTextInput(e);
        }

        /// <summary>
        /// Parse failures, illegal digits and values above uint.MaxValue throw inside Convert and
        /// yield false. With HexType Hex and Maximum 0xFFFF, "FFFF" passes, while "10000" parses to
        /// 65536 and fails. For a HexType outside the three cases, toPar stays uint.MaxValue and
        /// only the range test decides.
        /// </summary>
        private bool CheckIsValid(string text)
        {
            uint toPar = uint.MaxValue;
            try
            {
                switch (HexType)
                {
                    case HexType.Oct:
                        toPar = Convert.ToUInt32(text, 8);
                        break;
                    case HexType.Dec:
                        toPar = Convert.ToUInt32(text);
                        break;
                    case HexType.Hex:
                        toPar = Convert.ToUInt32(text, 16);
                        break;
                    default:
                        break;
                }
                if (toPar > Maximum || toPar < Minimum)
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A null value compares false both ways and is returned as null. With Minimum 16 and
        /// Maximum 255, 300 becomes 255 and 3 becomes 16.
        /// </summary>
        protected override uint? CoerceValue(uint? value)
        {
            if (value < Minimum)
            {
                return Minimum;
            }

            if (value > Maximum)
            {
                return Maximum;
            }

            return value;
        }

        #region HexType
        public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register("IsValid", typeof(bool), typeof(AddressBox), new UIPropertyMetadata(true));
        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        public static readonly DependencyProperty HexTypeProperty = DependencyProperty.Register("HexType", typeof(HexType), typeof(AddressBox), new UIPropertyMetadata(HexType.Dec, OnHexTypeChanged));

        public HexType HexType
        {
            get { return (HexType)GetValue(HexTypeProperty); }
            set { SetValue(HexTypeProperty, value); }
        }

        /// <summary>
        /// Only the text changes and the value stays the same, so 255 becomes "377" in Oct and "FF"
        /// in Hex. Nothing is re-rendered before the control is loaded.
        /// </summary>
        static void OnHexTypeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            AddressBox o = sender as AddressBox;
            if (o.IsLoaded)
            {
                o.SetCurrentValue(InputBase.TextProperty, o.ConvertValueToText());
            }
        }
        #endregion

        #region NumericUpDown implementation

        /// <summary>
        /// An empty box jumps to DefaultValue instead of adding to null, and OnDecrement does the
        /// same.
        /// </summary>
        protected override void OnIncrement()
        {
            if (Value.HasValue)
            {
                SetCurrentValue(UpDownBase<uint?>.ValueProperty, Value + Increment);
            }
            else
            {
                SetCurrentValue(UpDownBase<uint?>.ValueProperty, DefaultValue);
            }
        }
        protected override void OnDecrement()
        {
            if (Value.HasValue)
            {
                SetCurrentValue(UpDownBase<uint?>.ValueProperty, Value - Increment);
            }
            else
            {
                SetCurrentValue(UpDownBase<uint?>.ValueProperty, DefaultValue);
            }
        }

        /// <summary>
        /// Empty text yields Minimum, not null. Any other HexType parses as decimal, and
        /// CoerceValue clamps the result. If parsing throws, as for "1G" in Hex or a number beyond
        /// uint.MaxValue, Text is reset from the current Value and that Value is returned, so bad
        /// text reverts.
        /// </summary>
        protected override uint? ConvertTextToValue(string text)
        {
            uint? result = Minimum;
            if (string.IsNullOrEmpty(text))
                return result;

            try
            {
                switch (HexType)
                {
                    case HexType.Oct:
                        result = Convert.ToUInt32(text, 8);
                        break;
                    case HexType.Dec:
                        result = Convert.ToUInt32(text, 10);
                        break;
                    case HexType.Hex:
                        result = Convert.ToUInt32(text, 16);
                        break;
                    default:
                        result = Convert.ToUInt32(text, 10);
                        break;
                }
                result = CoerceValue(result);
            }
            catch
            {
                SetCurrentValue(InputBase.TextProperty, ConvertValueToText());
                return Value;
            }

            return result;
        }

        /// <summary>
        /// The long cast selects a Convert.ToString overload that takes a radix and holds every
        /// uint as a positive number. As a result, uint.MaxValue renders as "37777777777",
        /// "4294967295" or "FFFFFFFF".
        /// </summary>
        protected override string ConvertValueToText()
        {
            if (!this.Value.HasValue)
            {
                return string.Empty;
            }

            string result = string.Empty;
            switch (HexType)
            {
                case HexType.Oct:
                    result = Convert.ToString((long)this.Value, 8);
                    break;
                case HexType.Hex:
                    result = Convert.ToString((long)this.Value, 16).ToUpper();
                    break;
                default:
                    result = Convert.ToString((long)this.Value, 10);
                    break;
            }
            return result;
        }

        protected override void SetValidSpinDirection()
        {
            ValidSpinDirections validDirections = ValidSpinDirections.None;

            // An empty box enables both directions, since either spin then sets DefaultValue. A
            // value at Maximum loses Increase, and one at Minimum loses Decrease.
            if (Value < Maximum || !Value.HasValue)
            {
                validDirections = validDirections | ValidSpinDirections.Increase;
            }

            if (Value > Minimum || !Value.HasValue)
            {
                validDirections = validDirections | ValidSpinDirections.Decrease;
            }

            if (Spinner != null)
            {
                Spinner.ValidSpinDirection = validDirections;
            }
        }

        protected override void ValidateValue(uint? value)
        {
            // With both bounds at 0, no clamping happens. Otherwise SetCurrentValue moves an
            // out-of-range value to the nearest bound, which leaves any binding on Value in place.
            if (Minimum == 0 && Maximum == 0)
                return;
            if (value < Minimum)
            {
                this.SetCurrentValue(UpDownBase<uint?>.ValueProperty, Minimum);
            }
            else if (value > Maximum)
            {
                this.SetCurrentValue(UpDownBase<uint?>.ValueProperty, Maximum);
            }
        }

        #endregion
    }
}

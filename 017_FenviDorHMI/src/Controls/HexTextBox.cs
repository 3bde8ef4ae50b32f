/*
 * Numeric up/down box for 32-bit unsigned values that can show and accept text in decimal,
 * hexadecimal or octal. Changing HexType rewrites the format string and parsing style, then
 * re-renders the text. Octal is signalled by the NumberStyles.Integer style: FromTextMethod turns
 * it into base-8 parsing, and ConvertValueToText produces base-8 output. Decimal and hex text are
 * left to the base control.
 */
using FenviDor.Hmi.Device.Configuration;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;

namespace FenviDor.Hmi.Controls
{
    public class HexTextBox : UIntegerUpDown
	{
        #region 依赖属性

	    /// <summary>
	    /// Defaults to Dec. WPF does not run the change callback for a default value, so the base
	    /// format and parsing style stay in effect until HexType is first set.
	    /// </summary>
	    public static readonly DependencyProperty HexTypeProperty = DependencyProperty.Register("HexType", typeof(HexType), typeof(HexTextBox), new FrameworkPropertyMetadata(HexType.Dec,
	        OnHexTypePropertyChanged));
	    private static void OnHexTypePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
	    {
            ((HexTextBox)sender).OnHexTypePropertyChanged();
	    }
	    public HexType HexType
	    {
	        get { return (HexType) GetValue(HexTypeProperty); }
	        set { SetValue(HexTypeProperty, value); }
	    }

	    #endregion

        static HexTextBox()
	    {
            // The default value becomes 0, and with DisplayDefaultValueOnEmptyText turned on,
            // cleared text shows that 0.
            DefaultValueProperty.OverrideMetadata(typeof (HexTextBox), new UIPropertyMetadata((UInt32)0));
            DisplayDefaultValueOnEmptyTextProperty.OverrideMetadata(typeof(HexTextBox), new UIPropertyMetadata(Torvoto.Boxes.True));
	    }
	    /// <summary>
	    /// Passes FromTextMethod as the parser in place of the plain UInt32.Parse used by
	    /// UIntegerUpDown.
	    /// </summary>
	    public HexTextBox() : base(new FromText(FromTextMethod))
	    {
	        
	    }

	    private static UInt32 FromTextMethod(String s, NumberStyles style, IFormatProvider provider)
	    {
	        // In this class, Integer is set only for Oct, so here it means base 8: "17" parses to
	        // 15.
	        if (style == NumberStyles.Integer)
	        {
                return Convert.ToUInt32(s, 8);
	        }
            return UInt32.Parse(s, style, provider);
	    }

        protected override string ConvertValueToText()
        {
            if (HexType == HexType.Oct)
            {
                if (Value != null)
                {
                    // A Value of 15 renders as "17"; an empty Value gives empty text.
                    return Convert.ToString((Int64) Value, 8);
                }
                return String.Empty;
            }
            return base.ConvertValueToText();
        }

        private void OnHexTypePropertyChanged()
        {
            switch (HexType)
            {
                case HexType.Dec:
                    SetCurrentValue(FormatStringProperty,String.Empty);
                    SetCurrentValue(ParsingNumberStyleProperty, NumberStyles.Any);
                    // Re-rendering after the style change shows the existing Value in the new base
                    // at once.
                    SetCurrentValue(TextProperty, ConvertValueToText());
                    break;
                case HexType.Hex:
                    SetCurrentValue(FormatStringProperty, "X");
                    SetCurrentValue(ParsingNumberStyleProperty, NumberStyles.HexNumber);
                    SetCurrentValue(TextProperty, ConvertValueToText());
                    break;
                case HexType.Oct:
                    SetCurrentValue(FormatStringProperty, String.Empty);
                    SetCurrentValue(ParsingNumberStyleProperty, NumberStyles.Integer);
                    SetCurrentValue(TextProperty, ConvertValueToText());
                    break;
                default:
                    // Values outside the three defined members end up here.
                    throw new InvalidEnumArgumentException();

            }
        }
    }
}

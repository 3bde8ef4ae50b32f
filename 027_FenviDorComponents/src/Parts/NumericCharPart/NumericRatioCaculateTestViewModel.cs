/*
 * Previews how a PLC value is scaled linearly into the string the HMI would show, using the range
 * constants, digit counts and data type of a number format. Any change to this screen's own
 * properties, or to one of the four range constants, runs RefreshHmiValue. That method first
 * repairs invalid ranges (showing a message) and then maps and formats the value. The result is
 * "NaN" when the integer part has too many digits. Both handlers are removed when the screen
 * closes.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Caliburn.Micro;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Services.Fs;

namespace FenviDor.Components.Parts.NumericCharPart {
  /// <summary>
  /// Number ratio caculate test view model
  /// </summary>
  public class NumericRatioCaculateTestViewModel : Screen {
    private string _hmiValue;
    /// <summary>
    /// Holds one unit of the last shown decimal digit, computed once in the constructor. For
    /// example, DecimalValue=2 gives 0.01.
    /// </summary>
    private readonly double _decimalValue;

    /// <summary>
    /// Gets or sets the HMI value.
    /// </summary>
    /// <value>The HMI value.</value>
    public string HmiValue {
      get { return _hmiValue; }
      set {
        if (value == _hmiValue) return;
        _hmiValue = value;
        NotifyOfPropertyChange(() => HmiValue);
      }
    }

    private double _plcValue;

    /// <summary>
    /// Gets or sets the PLC value.
    /// </summary>
    /// <value>The PLC value.</value>
    public double PlcValue {
      get { return _plcValue; }
      set {
        // Changes smaller than one decimal step are ignored. In the constructor _decimalValue is
        // still 0, so the first assignment is always stored.
        if (Math.Abs(value - _plcValue) < _decimalValue) return;
        _plcValue = value;
        NotifyOfPropertyChange(() => PlcValue);
      }
    }

    private NumericCharNumberFormatPropertyInfo _numberFormat;

    /// <summary>
    /// Gets or sets the number format.
    /// </summary>
    /// <value>The number format.</value>
    public NumericCharNumberFormatPropertyInfo NumberFormat {
      get { return _numberFormat; }
      set {
        if (value == _numberFormat) return;
        _numberFormat = value;
        NotifyOfPropertyChange(() => NumberFormat);
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="NumericRatioCaculateTestViewModel"/> class.
    /// </summary>
    /// <param name="numberFormat">The number format.</param>
    public NumericRatioCaculateTestViewModel(NumericCharNumberFormatPropertyInfo numberFormat) {
      NumberFormat = numberFormat;
      PlcValue = NumberFormat.MinValueConstant;
      _decimalValue = 1/Math.Pow(10, numberFormat.DecimalValue);
      NumberFormat.PropertyChanged += NumberFormat_PropertyChanged;
      // Subscribing after PlcValue is set means the constructor does its one refresh explicitly,
      // on the next line.
      PropertyChanged += NumericRatioCaculateTestViewModel_PropertyChanged;
      RefreshHmiValue();
      DisplayName = StringParser.Parse("${res:NumericRatio_Title}");
    }

    /// <summary>
    /// This runs for every property, including HmiValue itself. The loop ends because the
    /// recomputed string is equal and HmiValue's setter returns early.
    /// </summary>
    void NumericRatioCaculateTestViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        RefreshHmiValue();
    }

    void NumberFormat_PropertyChanged(object sender, PropertyChangedEventArgs e) {
      // Only the four range constants trigger a refresh; changes to digit counts or data type do
      // not.
      if (e.PropertyName == NumericCharNumberFormatPropertyInfo.ProportionMaxValueConstantProperty.Name ||
        e.PropertyName == NumericCharNumberFormatPropertyInfo.ProportionMinValueConstantProperty.Name ||
        e.PropertyName == NumericCharNumberFormatPropertyInfo.MaxValueConstantProperty.Name ||
        e.PropertyName == NumericCharNumberFormatPropertyInfo.MinValueConstantProperty.Name)
        RefreshHmiValue();
    }

    /// <summary>When overridden in a derived class, this method gets called when the screen is deactivated.</summary>
    /// <param name="close">Inidicates whether or not this instance is being closed.</param>
    protected override void OnDeactivate(bool close) {
      // Handlers are removed only on close, so a screen that is merely deactivated keeps tracking
      // changes.
      if (close) {
        NumberFormat.PropertyChanged -= NumberFormat_PropertyChanged;
        PropertyChanged -= NumericRatioCaculateTestViewModel_PropertyChanged;
      }
      base.OnDeactivate(close);
    }

    private void RefreshHmiValue() {
      CheckDataValid();
      // Linear mapping. For example, Min=0, Max=100, ProportionMin=0, ProportionMax=1000 and
      // PlcValue=25 give 250.
      var middle = NumberFormat.ProportionMinValueConstant +
                   (PlcValue - NumberFormat.MinValueConstant)*
                   (NumberFormat.ProportionMaxValueConstant - NumberFormat.ProportionMinValueConstant)/
                   (NumberFormat.MaxValueConstant - NumberFormat.MinValueConstant);
      // Truncates toward zero: -2.7 becomes -2 and 2.7 becomes 2.
      var v = middle < 0 ? Math.Ceiling(middle) : Math.Floor(middle);

      // Fractional part rounded to the decimal count. For example, 2.756 with 2 decimals gives v=2
      // and i=0.76.
      double i = Math.Round(middle - v, NumberFormat.DecimalValue);

      int iLength;
      // For the listed types the minus sign counts as a digit. For example, v=-123 has length 4,
      // versus 3 for the other types.
      if (NumberFormat.DataType == NumericCharDataType.Double || NumberFormat.DataType == NumericCharDataType.Float ||
          NumberFormat.DataType == NumericCharDataType.Decimal || NumberFormat.DataType == NumericCharDataType.Uint32 ||
          NumberFormat.DataType == NumericCharDataType.Uint16 || NumberFormat.DataType == NumericCharDataType.BCD32 ||
          NumberFormat.DataType == NumericCharDataType.BCD16 || NumberFormat.DataType == NumericCharDataType.Byte)
        iLength = v.ToString(CultureInfo.InvariantCulture).Length;
      else
        iLength = Math.Abs(v).ToString(CultureInfo.InvariantCulture).Length;

      if (iLength > NumberFormat.IntegerValue) {
        HmiValue = "NaN";
        return;
      }
      // With no decimals the whole value is rounded, so 2.6 shows "3". A fraction below one step
      // is padded instead, so 2.001 with 2 decimals shows "2.00".
      if (NumberFormat.DecimalValue == 0 || Math.Abs(i) < _decimalValue) {
        var text = ".";
        for (var j = 0; j < NumberFormat.DecimalValue; j++)
        {
          text += "0";
        }
        HmiValue = NumberFormat.DecimalValue == 0 ? Math.Round(middle,NumberFormat.DecimalValue).ToString(CultureInfo.InvariantCulture) : v.ToString() + text;
        return;
      }
      // For example, 2.756 with 2 decimals shows "2.76".
      HmiValue = (v + i).ToString(CultureInfo.InvariantCulture);
    }

    private void CheckDataValid() {
      // Keeps the divisor in RefreshHmiValue positive. For example, Min=10 and Max=5 become
      // Max=11.
      if (NumberFormat.MaxValueConstant <= NumberFormat.MinValueConstant) {
        MessageService.ShowMessage(StringParser.Parse("${res:NumericRatio_InvalidHint}"),
          StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
        NumberFormat.MaxValueConstant = NumberFormat.MinValueConstant + 1;
      }
      if (NumberFormat.ProportionMaxValueConstant <= NumberFormat.ProportionMinValueConstant) {
        MessageService.ShowMessage(StringParser.Parse("${res:NumericRatio_InvalidHint}"),
          StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
        NumberFormat.ProportionMaxValueConstant = NumberFormat.ProportionMinValueConstant + 1;
      }
      if (NumberFormat.MaxValueConstant < PlcValue) {
        MessageService.ShowMessage(StringParser.Parse("${res:NumericRatio_InvalidHint}"),
          StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
        // Writes the field directly, bypassing the setter's tolerance check, so the clamp always
        // takes effect. For example, Max=100 and PlcValue=150 become 100.
        _plcValue = NumberFormat.MaxValueConstant;
        NotifyOfPropertyChange(() => PlcValue);
      }
      if (NumberFormat.MinValueConstant > PlcValue) {
        MessageService.ShowMessage(StringParser.Parse("${res:NumericRatio_InvalidHint}"),
          StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
        _plcValue = NumberFormat.MinValueConstant;
        NotifyOfPropertyChange(() => PlcValue);
      }
    }

    /// <summary>
    /// Gets the view.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <returns>The object of view</returns>
    public override object GetView(object context = null) {
      return new NumericRatioCaculateTestView();
    }

    /// <summary>
    /// Close This Window.
    /// </summary>
    public void OK() {
      // Closes with a true dialog result.
      TryClose(true);
    }
  }
}

/*
 * Turns a PLC value into the text shown on the HMI: the value times the gain plus the offset,
 * shifted by ten to the power of DecimalValue unless decimal scaling is on, then formatted with no
 * fractional digits. The properties raise change notification for binding. Setting PlcValue,
 * IntegerValue, DecimalValue or IsDecimalScaling reruns Calculate, which writes HmiValue, while
 * GainValue, OffsetValue and DataType are only stored. The screen supplies its own view and closes
 * with a true result through Ok.
 */
namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.Zoom
{
    using System;

    using Caliburn.Micro;

    using FenviDor.Services.Fs;

    public class ZoomCalculateViewModel : Screen
    {
        #region Fields

        private int _integerValue;
        private int _decimalValue;
        private DataType _dataType;
        private bool _isDecimalScaling;
        private decimal _plcValue;
        /// <summary>
        /// Stays null until Calculate first runs.
        /// </summary>
        private string _hmiValue;
        private decimal _gainValue;
        private decimal _offsetValue;
        #endregion

        #region Properties

        public int IntegerValue
        {
            get
            {
                return this._integerValue;
            }
            set
            {
                if (this._integerValue == value)
                {
                    return;
                }

                this._integerValue = value;
                this.NotifyOfPropertyChange(() => this.IntegerValue);
                // IntegerValue takes no part in Calculate, yet changing it still recomputes
                // HmiValue.
                this.Calculate();
            }
        }

        public int DecimalValue
        {
            get
            {
                return this._decimalValue;
            }
            set
            {
                if (this._decimalValue == value)
                {
                    return;
                }

                this._decimalValue = value;
                this.NotifyOfPropertyChange(() => this.DecimalValue);
                this.Calculate();
            }
        }

        public DataType DataType
        {
            get
            {
                return this._dataType;
            }
            set
            {
                if (this._dataType == value)
                {
                    return;
                }

                this._dataType = value;
                this.NotifyOfPropertyChange(() => this.DataType);
            }
        }

        public bool IsDecimalScaling
        {
            get
            {
                return this._isDecimalScaling;
            }
            set
            {
                if (this._isDecimalScaling == value)
                {
                    return;
                }

                this._isDecimalScaling = value;
                this.NotifyOfPropertyChange(() => this.IsDecimalScaling);
                this.Calculate();
            }
        }

        public decimal PlcValue
        {
            get
            {
                return this._plcValue;
            }
            set
            {
                if (this._plcValue == value)
                {
                    return;
                }

                this._plcValue = value;
                this.NotifyOfPropertyChange(() => this.PlcValue);
                this.Calculate();
            }
        }

        public string HmiValue
        {
            get
            {
                return this._hmiValue;
            }
            set
            {
                if (this._hmiValue == value)
                {
                    return;
                }

                this._hmiValue = value;
                this.NotifyOfPropertyChange(() => this.HmiValue);
            }
        }

        public decimal GainValue
        {
            get
            {
                return this._gainValue;
            }
            set
            {
                if (this._gainValue == value)
                {
                    return;
                }

                this._gainValue = value;
                // No recalculation happens here, so a new gain shows in HmiValue only after the
                // next Calculate call.
                this.NotifyOfPropertyChange(() => this.GainValue);
            }
        }

        public decimal OffsetValue
        {
            get
            {
                return this._offsetValue;
            }
            set
            {
                if (this._offsetValue == value)
                {
                    return;
                }

                this._offsetValue = value;
                this.NotifyOfPropertyChange(() => this.OffsetValue); 
            }
        }
        #endregion

        #region Constructors

        public ZoomCalculateViewModel()
        {
            // The title is resolved from the NumericZoom_Title resource key by StringParser, not
            // given as a fixed string.
            this.DisplayName = StringParser.Parse("${res:NumericZoom_Title}");
        }

        /// <summary>
        /// The setters that recalculate run before gain and offset are assigned, and a setter given
        /// its field's current default returns early. The closing Calculate call is therefore what
        /// makes HmiValue reflect every argument.
        /// </summary>
        public ZoomCalculateViewModel(int integerValue, int decimalValue, bool isDecimalScaling, DataType datatype, decimal gainValue, decimal offsetValue)
            : this()
        {
            this.IntegerValue = integerValue;
            this.DecimalValue = decimalValue;
            this.IsDecimalScaling = isDecimalScaling;
            this.DataType = datatype;
            this.GainValue = gainValue;
            this.OffsetValue = offsetValue;
            this.Calculate();
        }

        #endregion

        #region Methods

        protected override void OnInitialize()
        {
            base.OnInitialize();
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
        }

        public override object GetView(object context = null)
        {
            return new ZoomCalculateView();
        }

        public void Calculate()
        {
            if (!this.IsDecimalScaling)
            {
                // Example: PlcValue 12.5, gain 2, offset 1 and DecimalValue 2 give (25 + 1) × 100
                // = 2600, shown as "2600". A DecimalValue of 29 or more puts 10^n outside the
                // decimal range, so the cast throws OverflowException. A negative DecimalValue
                // makes the factor fractional.
                var hmiValue = ((this.PlcValue * (decimal)this.GainValue) + (decimal)this.OffsetValue) * (decimal)Math.Pow(10.0, this.DecimalValue);
                this.HmiValue = hmiValue.ToString("F" + 0);
                return;
            }

            // With decimal scaling the factor is 10^0 = 1, so the gain-and-offset result is only
            // formatted; the same inputs give "26".
            var scaledValue = ((this.PlcValue * (decimal)this.GainValue) + (decimal)this.OffsetValue) *(decimal) Math.Pow(10.0, 0);
            this.HmiValue = scaledValue.ToString("F" + 0);
        }

        public void Ok()
        {
            // The true dialog result lets the caller tell this confirmation apart from a plain
            // close.
            this.TryClose(true);
        }

        #endregion
    }
}

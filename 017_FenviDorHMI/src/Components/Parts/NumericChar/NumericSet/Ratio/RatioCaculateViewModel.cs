/*
 * Backs a dialog that converts a raw PLC value to an HMI value by linear scaling. It maps the
 * numeric range NumericMinValue..NumericMaxValue onto the ratio range
 * RatioMinValue..RatioMaxValue. Each bound setter checks its range and min/max order, and shows a
 * message instead of storing a rejected value. Every accepted change to a bound or to PlcValue
 * reruns Caculate, which writes the result to HmiValue as text with DecimalValue decimals.
 * RatioConversionViewModel opens this dialog and, when Ok closes it with true, reads the four
 * bounds back.
 */
using System.ComponentModel;
using System.Windows;
using Caliburn.Micro;
using FenviDor.Hmi.Common;
using FenviDor.Services;

namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.Ratio
{
    /// <summary>
    /// 比例转换计算界面VM
    /// </summary>
    public sealed class RatioCaculateViewModel : Screen
    {
        /// <summary>
        /// 数值上限
        /// </summary>
        private decimal _numericMaxValue;

        /// <summary>
        /// 数值上限
        /// </summary>
        public decimal NumericMaxValue
        {
            get { return _numericMaxValue; }
            set
            {
                // Assigning the current value does nothing: it shows no message, raises no
                // notification and causes no recalculation.
                if (_numericMaxValue == value)
                    return;
                // First check: the upper numeric bound must lie within MinValue..MaxValue, the
                // limits given to the constructor. A rejected value shows a message formatted with
                // that range and leaves the field unchanged.
                if (value < MinValue || value > MaxValue)
                {
                    Fs.MessageService.ShowMessage(
                        string.Format(
                            Fs.StringParser.Parse("${res:RatioCaculate.NumericLimitRange}"),
                            MinValue, MaxValue),
                        Fs.StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                    return;
                }
                // Second check: the upper bound must stay strictly above the lower one. For
                // example, with NumericMinValue 10, entering 10 or 5 shows the invalid hint and is
                // ignored.
                if (value <= NumericMinValue)
                {
                    Fs.MessageService.ShowMessage(
                        Fs.StringParser.Parse("${res:NumericRatio_InvalidHint}"),
                        Fs.StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                    return;
                }
                _numericMaxValue = value;
                NotifyOfPropertyChange(() => NumericMaxValue);
                Caculate();
            }
        }

        /// <summary>
        /// 数值下限
        /// </summary>
        private decimal _numericMinValue;

        /// <summary>
        /// 数值下限
        /// </summary>
        public decimal NumericMinValue
        {
            get { return _numericMinValue; }
            set
            {
                if (_numericMinValue == value)
                    return;
                // The lower bound uses the same MinValue..MaxValue range check as the upper bound.
                if (value < MinValue || value > MaxValue)
                {
                    Fs.MessageService.ShowMessage(
                        string.Format(
                            Fs.StringParser.Parse("${res:RatioCaculate.NumericLimitRange}"),
                            MinValue, MaxValue),
                        Fs.StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                    return;
                }
                // The lower bound must stay strictly below NumericMaxValue, so two equal numeric
                // bounds cannot be set through the setters.
                if (value >= NumericMaxValue)
                {
                    Fs.MessageService.ShowMessage(
                        Fs.StringParser.Parse("${res:NumericRatio_InvalidHint}"),
                        Fs.StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                    return;
                }
                _numericMinValue = value;
                NotifyOfPropertyChange(() => NumericMinValue);
                Caculate();
            }
        }

        /// <summary>
        /// 比例下限
        /// </summary>
        private decimal _ratioMinValue;

        /// <summary>
        /// 比例下限
        /// </summary>
        public decimal RatioMinValue
        {
            get { return _ratioMinValue; }
            set
            {
                if (_ratioMinValue == value)
                    return;
                // Ratio bounds are limited to the Int16 range, -32768..32767, whatever MinValue
                // and MaxValue are.
                if (value < short.MinValue || value > short.MaxValue)
                {
                    Fs.MessageService.ShowMessage(
                        Fs.StringParser.Parse("${res:RatioCaculate.RatioLimitRange}"),
                        Fs.StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                    return;
                }
                // Ratio bounds keep the same strict order as the numeric bounds: the lower one
                // must be below RatioMaxValue.
                if (value >= RatioMaxValue)
                {
                    Fs.MessageService.ShowMessage(
                        Fs.StringParser.Parse("${res:NumericRatio_InvalidHint}"),
                        Fs.StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                    return;
                }
                _ratioMinValue = value;
                NotifyOfPropertyChange(() => RatioMinValue);
                Caculate();
            }
        }

        /// <summary>
        /// 比例上限
        /// </summary>
        private decimal _ratioMaxValue;

        /// <summary>
        /// 比例上限
        /// </summary>
        public decimal RatioMaxValue
        {
            get { return _ratioMaxValue; }
            set
            {
                if (_ratioMaxValue == value)
                    return;
                if (value < short.MinValue || value > short.MaxValue)
                {
                    Fs.MessageService.ShowMessage(
                        Fs.StringParser.Parse("${res:RatioCaculate.RatioLimitRange}"),
                        Fs.StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                    return;
                }
                if (value <= RatioMinValue)
                {
                    Fs.MessageService.ShowMessage(
                        Fs.StringParser.Parse("${res:NumericRatio_InvalidHint}"),
                        Fs.StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                    return;
                }
                _ratioMaxValue = value;
                NotifyOfPropertyChange(() => RatioMaxValue);
                Caculate();
            }
        }

        /// <summary>
        /// PLC段数值
        /// </summary>
        private decimal _plcValue;

        /// <summary>
        /// PLC段数值
        /// </summary>
        public decimal PlcValue
        {
            get
            {
                return _plcValue;
            }
            set
            {
                if (_plcValue == value)
                    return;
                // PlcValue has no range check; each new value immediately recomputes HmiValue.
                _plcValue = value;
                NotifyOfPropertyChange(() => PlcValue);
                Caculate();
            }
        }
        /// <summary>
        /// Text of the scaled result; within this class only Caculate writes it.
        /// </summary>
        private string _hmiValue;

        /// <summary>
        /// HMI值
        /// </summary>
        public string HmiValue
        {
            get
            {
                return _hmiValue;
            }

            set
            {
                if (_hmiValue == value)
                    return;
                _hmiValue = value;
                NotifyOfPropertyChange(() => HmiValue);
            }
        }

        /// <summary>
        /// 数值类型
        /// </summary>
        public DataType DataType { get; set; }

        /// <summary>
        /// 数据类型最大值
        /// </summary>
        public decimal MaxValue { get; set; }

        /// <summary>
        /// 数据类型最小值
        /// </summary>
        public decimal MinValue { get; set; }

        /// <summary>
        /// 小数位数
        /// </summary>
        public int DecimalValue { get; set; }

        /// <summary>
        /// 构造
        /// </summary>
        public RatioCaculateViewModel()
        {
            // DisplayName serves as the screen's title, taken from a resource string.
            DisplayName = Fs.StringParser.Parse("${res:NumericRatio_Title}");
        }

        /// <summary>
        /// 构造
        /// </summary>
        public RatioCaculateViewModel(decimal numericMaxValue, decimal numericMinValue, decimal ratioMaxValue, decimal ratioMinValue,
            DataType datatype, decimal maxValue, decimal minValue, int decimalValue)
            : this()
        {
            // MaxValue and MinValue must be set before the bounds, because the bound setters check
            // against them. Left at 0, they would reject any nonzero bound.
            MaxValue = maxValue;
            MinValue = minValue;
            // The order of the two assignments depends on how the new upper bound compares with
            // the current lower bound, which is still 0. Example: 100 and 10 gives 100 > 0, so max
            // is set first (100 > 0 passes), then min (10 < 100 passes). Example: -5 and -20 gives
            // -5 > 0 false, so min -20 is set first (below the current max 0), then max -5.
            if (numericMaxValue > NumericMinValue)
            {
                NumericMaxValue = numericMaxValue;
                NumericMinValue = numericMinValue;
            }
            else
            {
                NumericMinValue = numericMinValue;
                NumericMaxValue = numericMaxValue;
            }
            // The same ordering applies to the ratio bounds, again judged against the current
            // RatioMinValue of 0.
            if (ratioMaxValue > RatioMinValue)
            {
                RatioMaxValue = ratioMaxValue;
                RatioMinValue = ratioMinValue;
            }
            else
            {
                RatioMinValue = ratioMinValue;
                RatioMaxValue = ratioMaxValue;
            }
            DataType = datatype;
            DecimalValue = decimalValue;
            // The Caculate calls made by the setters above ran while DecimalValue was still 0
            // (format F0). This call formats the result with the real number of decimals.
            Caculate();
        }

        /// <summary>
        /// 视图第一次加载时激活
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The handler stays attached only while the screen is open; OnDeactivate removes it
            // when the screen closes.
            PropertyChanged += RatioCaculateViewModel_PropertyChanged;
        }

        /// <summary>
        /// 视图关闭时即可释放
        /// </summary>
        /// <param name="close"></param>
        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            // Only a real close detaches the handler. A plain deactivation leaves it attached, and
            // OnInitialize, which attaches it, is not repeated on reactivation.
            if (close)
            {
                PropertyChanged -= RatioCaculateViewModel_PropertyChanged;
            }
        }


        /// <summary>
        /// 数值检修
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RatioCaculateViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// 获取视图
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override object GetView(object context = null)
        {
            // Returns a new RatioCaculateView on every call, in place of the framework's usual
            // view lookup.
            return new RatioCaculateView();
        }

        public void Caculate()
        {
            // Equal numeric bounds would make the divisor zero, so the calculation is skipped and
            // the previous HmiValue stays.
            if (NumericMaxValue == NumericMinValue)
                return;
            // Linear interpolation in decimal arithmetic. Example: numeric 0..1000, ratio 0..100
            // and PlcValue 250 give 0 + 250 * (100 / 1000) = 25.
            var hmiValue = RatioMinValue + (PlcValue - NumericMinValue) * ((RatioMaxValue - RatioMinValue) / (NumericMaxValue - NumericMinValue));
            // Fixed-point format with DecimalValue decimals: 25 becomes "25.00" when DecimalValue
            // is 2.
            HmiValue = hmiValue.ToString("F" + DecimalValue.ToString());
        }

        /// <summary>
        /// 确定
        /// </summary>
        public void Ok()
        {
            // A dialog result of true is what tells RatioConversionViewModel.RatioButton to copy
            // the edited bounds back.
            TryClose(true);
        }
    }
}

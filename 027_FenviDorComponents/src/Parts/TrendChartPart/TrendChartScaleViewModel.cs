/*
 * Edits a trend chart's scale settings (TrendChartScaleInfo) and exposes derived limits that the
 * view's inputs bind to. While the view is open, it listens to the edited model and to the parent
 * chart's position. Each relevant model change re-raises notifications for the dependent limit
 * properties, so bound editors read them again. Most limits are recomputed on every get from the
 * model and from the parent chart's size and direction, not from their backing fields. Reading
 * DataLength also clamps the model's Maximum and Minimum constants, and a grid-type change
 * replaces a grid width that is not in the list with the first listed width.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using Caliburn.Micro;
using FenviDor.Components.Converter;
using FenviDor.Components.DataSource;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.HMI;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.Components.Parts.TrendChartPart
{
    /// <summary>
    /// TrendChartScaleViewModel
    /// </summary>
    public class TrendChartScaleViewModel : ScreenBase<TrendChartScaleInfo>
    {
        private static readonly int DecimalDigitsMaximum = 10;
        /// <summary>
        /// One static list shared by every instance and returned by both XLineWidthCollection and
        /// YLineWidthCollection, so the X and Y grid width choices are always the same.
        /// </summary>
        private static readonly ObservableCollection<double> LineWidthCollection = new LineWidthCollection();
        private static readonly ObservableCollection<double> DashLineWidthCollection = new ObservableCollection<double>(new[] { 1.0, 2.0 });
        /// <summary>
        /// Parent chart view model: its direction and its Position width and height drive the main
        /// bisection limits, and its Position events are subscribed only between OnViewOpened and
        /// OnViewClosed.
        /// </summary>
        private readonly TrendChartViewModel _trendChartViewModel;
        private Visibility _isXScaleUsePointVisible;
        private int _dataLength;
        private double _xAxisMainMaxBisection;
        private int _xAxisMainMaxLength;
        private int _xAxisMainMinLength;
        private double _xAxisSubMaxBisection;
        private int _xAxisSubMaxLength;
        private double _yAxisMainMaxBisection;
        private int _yAxisMainMaxLength;
        private int _yAxisMainMinLength;
        private double _yAxisSubMaxBisection;
        private int _yAxisSubMaxLength;
        private ObservableCollection<int> _channelCollection;
        private int _selectedIndex;

        /// <summary>
        /// 下拉表格的选项。
        /// </summary>
        public TrendChartTimeFormatCollection TimeFormatCollection
        {
            // Each read calls Fetch on the collection type; this view model holds no copy of the
            // options.
            get { return TrendChartTimeFormatCollection.Fetch(); }
        }

        /// <summary>
        /// 作为报警一致性，允许用户设置日期格式。
        /// </summary>
        public DateFormatTypeCollection DateFormatTypes
        {
            get { return DateFormatTypeCollection.Fetch(); }
        }

        /// <summary>
        /// 作为报警一致性，允许用户设置日期分隔符。
        /// </summary>
        public DateSeparatorTypeCollection DateSeparators
        {
            get { return DateSeparatorTypeCollection.Fetch(); }
        }

        /// <summary>
        /// 初始化新实例
        /// </summary>
        /// <param name="info">要编辑的模型</param>
        /// <param name="trendChartViewModel">父级趋势图视图模型</param>
        public TrendChartScaleViewModel(TrendChartScaleInfo info, TrendChartViewModel trendChartViewModel)
        {
            // The display name is resolved from a resource key by StringParser, not from a
            // literal.
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartScaleView.Name}");
            Model = info;
            _trendChartViewModel = trendChartViewModel;
        }

        /// <summary>
        /// 创建视图
        /// </summary>
        /// <returns>返回此视图模型对应的视图对象</returns>
        protected override object CreateView()
        {
            // Each call returns a new view instance.
            return new TrendChartScaleView();
        }

        /// <summary>
        /// 当视图已打开时触发
        /// </summary>
        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // Subscribed here and removed in OnViewClosed with the same method groups; without
            // that removal, the model and the parent's Position would keep raising this view
            // model's notifications after the view closes.
            Model.PropertyChanged += (Model_PropertyChanged);
            _trendChartViewModel.Model.DisplaySettings.Position.PropertyChanged += (Position_PropertyChanged);
        }

        /// <summary>
        /// 当视图关闭时触发
        /// </summary>
        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            // Removes the handlers added in OnViewOpened; opening and closing must stay paired,
            // because a second open without a close would add each handler twice.
            Model.PropertyChanged -= (Model_PropertyChanged);
            _trendChartViewModel.Model.DisplaySettings.Position.PropertyChanged -= (Position_PropertyChanged);
        }

        void Position_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any Position property change, not only Width or Height, re-raises both main
            // bisection limits, because their getters read the parent's Width and Height.
            NotifyOfPropertyChange(() => XAxisMainMaxBisection);
            NotifyOfPropertyChange(() => YAxisMainMaxBisection);
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each block below maps model property names to the derived properties whose getters
            // read them; the blocks are independent, so one change such as MainScaleLengthY can
            // raise several notifications.
            if (e.PropertyName == TrendChartScaleInfo.MainScaleLengthXProperty.Name
                || e.PropertyName == TrendChartScaleInfo.SubScaleLengthXProperty.Name)
            {
                NotifyOfPropertyChange(() => XAxisMainMinLength);
            }

            if (e.PropertyName == TrendChartScaleInfo.MainScaleLengthYProperty.Name
                || e.PropertyName == TrendChartScaleInfo.SubScaleLengthYProperty.Name)
            {
                NotifyOfPropertyChange(() => YAxisMainMinLength);
            }

            if (e.PropertyName == TrendChartScaleInfo.IntergeProperty.Name
                || e.PropertyName == TrendChartScaleInfo.DecimalProperty.Name)
            {
                // Re-reading DataLength after a digit-count change is what re-clamps Maximum and
                // Minimum, since the clamp lives in its getter.
                NotifyOfPropertyChange(() => DataLength);
            }

            if (e.PropertyName == TrendChartScaleInfo.MainScaleBisectionXProperty.Name)
            {
                // The sub bisection limit divides by MainScaleBisectionX, so it is re-raised when
                // that divisor changes.
                NotifyOfPropertyChange(() => XAxisSubMaxBisection);
            }

            if (e.PropertyName == TrendChartScaleInfo.MainScaleLengthXProperty.Name)
            {
                NotifyOfPropertyChange(() => XAxisSubMaxLength);
            }

            if (e.PropertyName == TrendChartScaleInfo.MainScaleBisectionYProperty.Name)
            {
                NotifyOfPropertyChange(() => YAxisSubMaxBisection);
                // DataLength is also re-raised here, which re-runs the Maximum and Minimum clamp
                // against the current digit counts.
                NotifyOfPropertyChange(() => DataLength);
            }

            if (e.PropertyName == TrendChartScaleInfo.MainScaleLengthYProperty.Name)
            {
                NotifyOfPropertyChange(() => YAxisSubMaxLength);
                NotifyOfPropertyChange(() => DataLength);
            }

            if (e.PropertyName == TrendChartScaleInfo.XGridTypeProperty.Name)
            {
                NotifyOfPropertyChange(() => XLineWidthCollection);
                // A width that is already listed is kept; otherwise it is replaced by the first
                // entry, which relies on the list having at least one item.
                if (!XLineWidthCollection.Contains(Model.XGridWidth))
                {
                    Model.XGridWidth = XLineWidthCollection[0];
                }
            }

            if (e.PropertyName == TrendChartScaleInfo.YGridTypeProperty.Name)
            {
                NotifyOfPropertyChange(() => YLineWidthCollection);
                // Same rule as for X, applied to YGridWidth.
                if (!YLineWidthCollection.Contains(Model.YGridWidth))
                {
                    Model.YGridWidth = YLineWidthCollection[0];
                }
            }
        }

        /// <summary>
        /// 控制 XGridWidth 的集合
        /// </summary>
        public ObservableCollection<double> XLineWidthCollection
        {
            get { return LineWidthCollection; }
        }

        /// <summary>
        /// 控制 YGridWidth 的集合
        /// </summary>
        public ObservableCollection<double> YLineWidthCollection
        {
            get { return LineWidthCollection; }
        }

        /// <summary>
        /// 控制 用模数据点数计算XScale长度 的可见性。
        /// </summary>
        public Visibility IsXScaleUsePointVisible
        {
            get { return _isXScaleUsePointVisible; }
            set
            {
                // Equal values return early, so a no-op assignment raises no notification; the
                // other setters here notify unconditionally.
                if (value == _isXScaleUsePointVisible)
                {
                    return;
                }

                _isXScaleUsePointVisible = value;
                NotifyOfPropertyChange(() => IsXScaleUsePointVisible);
            }
        }

        /// <summary>
        /// 数据长度
        /// </summary>
        public int DataLength
        {
            get
            {
                // The digit count is integer digits plus decimal digits, recomputed on every read,
                // so a value given to the setter is replaced on the next get.
                _dataLength = Model.Interge + Model.Decimal;
                int maxValueByBits = ScaleMinMaxLimitConverter.GetMaxValueByBits(_dataLength);
                int minValueByBits = ScaleMinMaxLimitConverter.GetMinValueByBits(_dataLength);
                // Reading this property has side effects: the model's Maximum and Minimum
                // constants are pulled into the range ScaleMinMaxLimitConverter allows for this
                // digit count, and values already inside it are left unchanged.
                if (Model.Maximum.Constant > maxValueByBits)
                {
                    Model.Maximum.Constant = maxValueByBits;
                }

                if (Model.Minimum.Constant < minValueByBits)
                {
                    Model.Minimum.Constant = minValueByBits;
                }

                return _dataLength;
            }
            set
            {
                _dataLength = value;
                NotifyOfPropertyChange(() => DataLength);
            }
        }

        /// <summary>
        /// X轴的最大值
        /// </summary>
        public double XAxisMainMaxBisection
        {
            get
            {
                // The switch picks the dimension the X axis runs along: Width for Up and Down,
                // Height for Left and Right. The result is that dimension minus MainScaleLengthX,
                // halved and truncated toward zero; for example, Width 400 and MainScaleLengthX 10
                // give (400 - 10) / 2.0 = 195.
                switch (_trendChartViewModel.Model.TrendChartNormalInfo.Direction)
                {
                    case TrendChartDirectionType.Up:
                    case TrendChartDirectionType.Down:
                        return (int)((_trendChartViewModel.Model.DisplaySettings.Position.Width - Model.MainScaleLengthX) / 2.0);

                    case TrendChartDirectionType.Left:
                    case TrendChartDirectionType.Right:
                        return (int)((_trendChartViewModel.Model.DisplaySettings.Position.Height - Model.MainScaleLengthX) / 2.0);
                }

                // For any other direction, the value last given to the setter is returned, or 0 if
                // it was never set.
                return _xAxisMainMaxBisection;
            }
            set
            {
                _xAxisMainMaxBisection = value;
                NotifyOfPropertyChange(() => XAxisMainMaxBisection);
            }
        }

        /// <summary>
        /// X轴的最大值
        /// </summary>
        public int XAxisMainMaxLength
        {
            get { return _xAxisMainMaxLength; }
            set
            {
                _xAxisMainMaxLength = value;
                NotifyOfPropertyChange(() => XAxisMainMaxLength);
            }
        }

        /// <summary>
        /// X轴主刻度的最小长度
        /// </summary>
        public int XAxisMainMinLength
        {
            get
            {
                // The main tick length must exceed the sub tick length by at least one:
                // SubScaleLengthX 4 gives a minimum of 5. The setter stores without notifying, and
                // the next get overwrites the stored value.
                _xAxisMainMinLength = Model.SubScaleLengthX + 1;
                return _xAxisMainMinLength;
            }
            set { _xAxisMainMinLength = value; }
        }

        /// <summary>
        /// X轴的最大值
        /// </summary>
        public double XAxisSubMaxBisection
        {
            get
            {
                // Divides the main limit by MainScaleBisectionX; the doubling and halving cancel,
                // so a main limit of 195 with MainScaleBisectionX 5 gives 195 * 2 / 5 / 2 = 39,
                // computed in double.
                _xAxisSubMaxBisection = (XAxisMainMaxBisection * 2) / Model.MainScaleBisectionX / 2;
                return _xAxisSubMaxBisection;
            }
            set
            {
                _xAxisSubMaxBisection = value;
                NotifyOfPropertyChange(() => XAxisSubMaxBisection);
            }
        }

        /// <summary>
        /// X轴的最大值
        /// </summary>
        public int XAxisSubMaxLength
        {
            get
            {
                // The sub tick length stays at least one below the main tick length:
                // MainScaleLengthX 8 allows at most 7, mirroring XAxisMainMinLength.
                _xAxisSubMaxLength = Model.MainScaleLengthX - 1;
                return _xAxisSubMaxLength;
            }
            set
            {
                _xAxisSubMaxLength = value;
                NotifyOfPropertyChange(() => XAxisSubMaxLength);
            }
        }

        /// <summary>
        /// Y轴的最大值
        /// </summary>
        public double YAxisMainMaxBisection
        {
            get
            {
                // Mirrors XAxisMainMaxBisection with the dimensions swapped: Height for Up and
                // Down, Width for Left and Right, minus MainScaleLengthY; Height 300 and
                // MainScaleLengthY 11 give (int)(289 / 2.0) = 144.
                switch (_trendChartViewModel.Model.TrendChartNormalInfo.Direction)
                {
                    case TrendChartDirectionType.Up:
                    case TrendChartDirectionType.Down:
                        return (int)((_trendChartViewModel.Model.DisplaySettings.Position.Height - Model.MainScaleLengthY) / 2.0);

                    case TrendChartDirectionType.Left:
                    case TrendChartDirectionType.Right:
                        return (int)((_trendChartViewModel.Model.DisplaySettings.Position.Width - Model.MainScaleLengthY) / 2.0);
                }

                // For any other direction, the value last given to the setter is returned.
                return _yAxisMainMaxBisection;
            }
            set
            {
                _yAxisMainMaxBisection = value;
                NotifyOfPropertyChange(() => YAxisMainMaxBisection);
            }
        }

        /// <summary>
        /// Y轴的最大值
        /// </summary>
        public int YAxisMainMaxLength
        {
            get { return _yAxisMainMaxLength; }
            set
            {
                _yAxisMainMaxLength = value;
                NotifyOfPropertyChange(() => YAxisMainMaxLength);
            }
        }

        /// <summary>
        /// Y轴主刻度的最小长度
        /// </summary>
        public int YAxisMainMinLength
        {
            get
            {
                // SubScaleLengthY 3 gives a minimum main length of 4; as on X, the setter's value
                // does not survive the next get.
                _yAxisMainMinLength = Model.SubScaleLengthY + 1;
                return _yAxisMainMinLength;
            }
            set { _yAxisMainMinLength = value; }
        }

        /// <summary>
        /// Y轴的最大值
        /// </summary>
        public double YAxisSubMaxBisection
        {
            get
            {
                // Same as the X form with MainScaleBisectionY: a main limit of 144 with
                // MainScaleBisectionY 4 gives 144 * 2 / 4 / 2 = 36.
                _yAxisSubMaxBisection = (YAxisMainMaxBisection * 2) / Model.MainScaleBisectionY / 2;
                return _yAxisSubMaxBisection;
            }
            set
            {
                _yAxisSubMaxBisection = value;
                NotifyOfPropertyChange(() => YAxisSubMaxBisection);
            }
        }

        /// <summary>
        /// Y轴的最大值
        /// </summary>
        public int YAxisSubMaxLength
        {
            get
            {
                // MainScaleLengthY 6 allows a sub length of at most 5.
                _yAxisSubMaxLength = Model.MainScaleLengthY - 1;
                return _yAxisSubMaxLength;
            }
            set
            {
                _yAxisSubMaxLength = value;
                NotifyOfPropertyChange(() => YAxisSubMaxLength);
            }
        }

        /// <summary>
        /// 获取或设置通道集合。
        /// </summary>
        public ObservableCollection<int> ChannelCollection
        {
            // Held only in this view model, not in Model.
            get { return _channelCollection; }
            set
            {
                _channelCollection = value;
                NotifyOfPropertyChange(() => ChannelCollection);
            }
        }

        /// <summary>
        /// 获取或设置选中项
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value;
                NotifyOfPropertyChange(() => SelectedIndex);
            }
        }

        /// <summary>
        /// Starts true, so the date and time settings show until something sets this to false; like
        /// SelectedIndex, it lives only in this view model.
        /// </summary>
        private bool _isTimeScaleVisible = true;

        /// <summary>
        /// 获取或设置日期和时间是否显示
        /// </summary>
        public bool IsTimeScaleVisible
        {
            get { return _isTimeScaleVisible; }
            set
            {
                _isTimeScaleVisible = value;
                NotifyOfPropertyChange(() => IsTimeScaleVisible);
            }
        }

        /// <summary>
        /// 获取帮助上下文关键字
        /// </summary>
        public string HelpContextKey
        {
            // A fixed key, the same for every instance.
            get { return "TrendChartScale"; }
        }
    }
}

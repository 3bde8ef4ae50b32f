/*
 * View model for the scale settings tab of a disk curve; it edits a DiskCurveScaleInfo whose
 * Parent is cast to the owning DiskCurveInfo. The Y-axis limit properties are recomputed on every
 * read from the scale model, and the main bisection limit also uses the parent's display size and
 * start position. It also holds the time-axis main-score state that DiskCurveViewModel sets. While
 * its view is loaded it listens to the scale model to refresh the sub-bisection limit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Torvoto.Annotations;
using FenviDor.Components.DataSource;
using FenviDor.Hmi;
using FenviDor.HMI;
using FenviDor.Hmi.Components.Parts.DiskCurvePart;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.View;

namespace FenviDor.Components.Parts.DiskCurvePart
{
    [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
    public class DiskCurveScaleViewModel : ScreenBase<DiskCurveScaleInfo>
    {
        #region Fields

        private double _yAxisMainMaxBisection;
        private int _yAxisMainMinLength;
        private double _yAxisSubMaxBisection;
        private int _yAxisSubMaxLength;

        private Dictionary<TimeFormat, string> _timeFormats;
        private Dictionary<DateFormat, string> _dateFormats;
        private int _maxTimeMainScoures;
        private bool _isTimeMainScoreEnabled;

        #endregion

        #region Properties

        [SuppressMessage("ReSharper", "PossibleLossOfFraction")]
        public double YAxisMainMaxBisection
        {
            get
            {
                // 主刻度间等分数(小数)上限：((区域长度-刻度线长度)/2)  - 刻度间为分数据区长度时，向左(或向上)取整，为客户端数据区作起始刻度考虑
                var diskCurveInfo = (DiskCurveInfo)Model.Parent;
                // Left and right starts measure along the height; up, point and down measure along
                // the width. For example, Height 300 with MainScaleLengthY 10 gives (300 - 10) / 2
                // = 145, and Width 301 gives 145.5, cut to 145. A negative difference truncates
                // toward zero, so -5 gives -2. Any other enum value throws
                // NotImplementedException.
                switch (diskCurveInfo.NormalInfo.StartPositionType)
                {
                    case DiskCurveStartPositionType.Left:
                    case DiskCurveStartPositionType.Right:
                        return (int)((diskCurveInfo.DisplaySettings.Position.Height - base.Model.MainScaleLengthY) / 2d);
                    case DiskCurveStartPositionType.Up:
                    case DiskCurveStartPositionType.Point:
                    case DiskCurveStartPositionType.Down:
                        return (int)((diskCurveInfo.DisplaySettings.Position.Width - base.Model.MainScaleLengthY) / 2d);
                    default:
                        throw new NotImplementedException();
                }

            }
            set
            {
                _yAxisMainMaxBisection = value;
                NotifyOfPropertyChange(() => YAxisMainMaxBisection);
            }
        }

        public int YAxisMainMinLength
        {
            get
            {
                // Keeps the main Y tick at least one unit longer than the sub tick;
                // SubScaleLengthY 5 gives a minimum of 6.
                _yAxisMainMinLength = base.Model.SubScaleLengthY + 1;
                return _yAxisMainMinLength;
            }
            set
            {
                _yAxisMainMinLength = value;
            }
        }

        public double YAxisSubMaxBisection
        {
            get
            {
                // Multiplying and then dividing by 2 cancels, so this is the main limit divided by
                // MainScaleBisectionY, rounded half-to-even by Math.Round's default. For example,
                // 145 / 4 = 36.25 gives 36, 146 / 4 = 36.5 gives 36, and 150 / 4 = 37.5 gives 38.
                _yAxisSubMaxBisection = Math.Round(YAxisMainMaxBisection * 2 / base.Model.MainScaleBisectionY / 2);
                return _yAxisSubMaxBisection;
            }
            set
            {
                _yAxisSubMaxBisection = value;
                NotifyOfPropertyChange((() => YAxisSubMaxBisection));
            }
        }

        public int YAxisSubMaxLength
        {
            get
            {
                // Mirrors YAxisMainMinLength: the sub tick must be at least one unit shorter than
                // the main tick, so MainScaleLengthY 10 allows 9.
                _yAxisSubMaxLength = base.Model.MainScaleLengthY - 1;
                return _yAxisSubMaxLength;
            }
            set
            {
                _yAxisSubMaxLength = value;
                NotifyOfPropertyChange(() => YAxisSubMaxLength);
            }
        }

        /// <summary>
        /// 时间格式集合
        /// </summary>
        public Dictionary<TimeFormat, string> TimeFormats
        {
            get
            {
                return _timeFormats;
            }
            set
            {
                if (Equals(value, _timeFormats))
                {
                    return;
                }

                _timeFormats = value;
                NotifyOfPropertyChange(() => TimeFormats);
            }
        }

        /// <summary>
        /// 日期格式集合
        /// </summary>
        public Dictionary<DateFormat, string> DateFormats
        {
            get { return _dateFormats; }
            set
            {
                if (Equals(value, _dateFormats))
                {
                    return;
                }

                _dateFormats = value;
                NotifyOfPropertyChange(() => DateFormats);
            }
        }

        /// <summary>
        /// 时间轴可设定参数
        /// </summary>
        public int MaxTimeMainScoures
        {
            get
            {
                return _maxTimeMainScoures;
            }
            set
            {
                if (value == _maxTimeMainScoures)
                {
                    return;
                }
                _maxTimeMainScoures = value;
                NotifyOfPropertyChange(() => MaxTimeMainScoures);

            }
        }

        /// <summary>
        /// 判断主刻度是否可用
        /// </summary>
        public bool IsTimeMainScoreEnabled
        {
            get
            {
                return _isTimeMainScoreEnabled;
            }
            set
            {
                if (value == _isTimeMainScoreEnabled)
                {
                    return;
                }

                _isTimeMainScoreEnabled = value;

                NotifyOfPropertyChange(() => IsTimeMainScoreEnabled);
            }
        }

        /// <summary>
        /// These three collections come from Fetch on every read; the view gets whatever instance
        /// Fetch returns.
        /// </summary>
        public DateSeparatorTypeCollection DateSeparators
        {
            get
            {
                return DateSeparatorTypeCollection.Fetch();
            }
        }

        public TrendChartTimeFormatCollection TimeFormatCollection
        {
            get
            {
                return TrendChartTimeFormatCollection.Fetch();
            }
        }

        public DateFormatTypeCollection DateFormatTypes
        {
            get
            {
                return DateFormatTypeCollection.Fetch();
            }
        }

        #endregion

        #region Constructors and Destructors

        public DiskCurveScaleViewModel(
            [NotNull] DiskCurveScaleInfo info)
        {
            // Set on the field directly, so construction raises no change notification.
            _isTimeMainScoreEnabled = true;
            DisplayName = Services.Fs.StringParser.Parse("${res:HMI_DiskCurve_Scale}");
            Model = info ?? throw new ArgumentNullException("info");

            TimeFormats = new Dictionary<TimeFormat, string>
            {
                { TimeFormat.Hour_Min_Second, "HH:MM:SS" },
                { TimeFormat.Hour_Min, "HH:MM" }
            };
            // A parent of another type throws InvalidCastException here. MaxTimeMainScoures is
            // seeded only for a fixed time length above 24: 48 gives 48, while 12 leaves it at 0.
            // Because TimeLength is assigned to an int, it is integral, so this test matches the
            // TimeLength < 25 check in DiskCurveViewModel.
            if (((DiskCurveInfo)Model.Parent).NormalInfo.IsTimeVar == false
                && ((DiskCurveInfo)Model.Parent).NormalInfo.TimeLength > 24)
                MaxTimeMainScoures = ((DiskCurveInfo)Model.Parent).NormalInfo.TimeLength;
        }

        #endregion

        #region Overrides of ScreenBase

        protected override object CreateView()
        {
            return new DiskCurveScaleView();
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            // Each load adds a handler and each close removes one, so loads and closes must pair,
            // or the handler runs more than once per change.
            Model.PropertyChanged += Model_PropertyChanged;
        }

        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // YAxisSubMaxBisection is derived from MainScaleBisectionY, so a bound view must be
            // told to read it again; other scale properties are ignored.
            if(e.PropertyName == DiskCurveScaleInfo.MainScaleBisectionYProperty.Name)
            {
                NotifyOfPropertyChange(() => YAxisSubMaxBisection);
            }
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();

            // A handler left attached would keep the model holding a reference to this view model
            // after close.
            Model.PropertyChanged -= Model_PropertyChanged;
        }

        #endregion
    }
}

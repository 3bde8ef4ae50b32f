/*
 * View model for the XY chart's scale screen. It edits the X and Y axis settings in its
 * XYChartScaleInfo, while reading channel data and display size from the owning XYChartViewModel.
 * It gives the view input limits derived from chart direction and size, digit counts and scale
 * lengths. OnViewOpened builds the channel number list, clamps the reference channels, raises the
 * limit notifications and subscribes handlers. OnViewClosed removes the same handlers, so the two
 * must stay paired. A change of reference channel copies that channel's limits and data type into
 * the axis setting.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;

using Csla.Core;

using FenviDor.Components.Converter;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Models.HMI;
using FenviDor.View;

using ICSharpCode.Core;

using Caliburn.Micro;
using FenviDor.Services;

namespace FenviDor.Components.Parts.XYChartPart
{
    public class XYChartScaleViewModel : ScreenBase<XYChartScaleInfo>
    {
        /// <summary>
        /// Owning chart view model. It is the source of chart direction, display position and
        /// channel settings, and its Items hold the sibling channel screen that UpdateChannelMaxMin
        /// reads.
        /// </summary>
        private XYChartViewModel MainVM;
        #region Constractor
        public XYChartScaleViewModel(XYChartScaleInfo info, XYChartViewModel mainVM)
        {
            this.DisplayName = FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.Components.Parts.XYChartPart.XYChartScale.DISPLAY_NAME}");
            this.Model = info;
            MainVM = mainVM;
        }
        #endregion

        #region Property
        /// <summary>
        /// Stays null until UpdateChannelNumberList first runs in OnViewOpened. After that it is
        /// replaced by a new list, not changed in place, and then announced.
        /// </summary>
        private List<int> _ChannelNumberList;
        public List<int> ChannelNumberList
        {
            get { return _ChannelNumberList; }
        }

        /// <summary>
        /// Digit budget shared by integer and decimal digits on each axis. Each digits maximum is
        /// 10 minus the other count, so 3 decimal digits allows up to 7 integer digits.
        /// </summary>
        private static readonly int DecimalDigitsMaximum = 10;

        /// <summary>
        /// Keeps the secondary tick shorter than the main tick: main length minus 1, floored at 0.
        /// A main length of 5 gives 4, and 0 gives 0. XAxisMainMinLength enforces the same rule
        /// from the other side.
        /// </summary>
        public double XSecScaleLengthMaximum
        {
            get
            {
                return Math.Max(0, Model.XAxisSetting.MainScaleLength - 1);
            }
        }

        /// <summary>
        /// Horizontal directions measure the X axis along the display width, and vertical ones
        /// along the height. The cap is half that extent, truncated, so a width of 301 gives 150. A
        /// Direction value outside the four cases throws.
        /// </summary>
        public double XMainScaleDivNumberMaximum
        {
            get
            {
                switch (MainVM.Model.NormalInfo.Direction)
                {
                    case Direction.LeftToRight:
                    case Direction.RightToLeft:
                        return (int)(MainVM.Model.DisplaySettings.Position.Width / 2);
                    case Direction.BottomToTop:
                    case Direction.TopToBottom:
                        return (int)(MainVM.Model.DisplaySettings.Position.Height / 2);
                }
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Splits the extent by the main division count and then halves it, truncated. For example,
        /// a width of 400 with 4 main divisions gives at most 50 secondary divisions.
        /// </summary>
        public double XSecScaleDivNumberMaximum
        {
            get
            {
                switch (MainVM.Model.NormalInfo.Direction)
                {
                    case Direction.LeftToRight:
                    case Direction.RightToLeft:
                        return (int)(MainVM.Model.DisplaySettings.Position.Width / Model.XAxisSetting.MainScaleDivNumber / 2);
                    case Direction.BottomToTop:
                    case Direction.TopToBottom:
                        return (int)(MainVM.Model.DisplaySettings.Position.Height / Model.XAxisSetting.MainScaleDivNumber / 2);
                }
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Cast to int and returned as double, so the view always receives a whole number.
        /// </summary>
        public double XIntergerDigitsMaximun
        {
            get
            {
                return (int)(DecimalDigitsMaximum - Model.XAxisSetting.DecimalDigits);
            }
        }

        public double XDecimalDigitsMaximum
        {
            get
            {
                return (int)(DecimalDigitsMaximum - Model.XAxisSetting.IntergerDigits);
            }
        }

        /// <summary>
        /// Returns the same static collection as YLineWidthCollection, so both axes, and every
        /// instance, offer one shared list.
        /// </summary>
        public ObservableCollection<double> XLineWidthCollection
        {
            get
            {
                return LineWidthCollection;
            }
        }

        public double YSecScaleLengthMaximum
        {
            get
            {
                return Math.Max(0, Model.YAxisSetting.MainScaleLength - 1);
            }
        }

        /// <summary>
        /// The Y axis uses the other extent: height for left/right charts and width for top/bottom
        /// charts.
        /// </summary>
        public double YMainScaleDivNumberMaximum
        {
            get
            {
                switch (MainVM.Model.NormalInfo.Direction)
                {
                    case Direction.LeftToRight:
                    case Direction.RightToLeft:
                        return (int)(MainVM.Model.DisplaySettings.Position.Height / 2);
                    case Direction.BottomToTop:
                    case Direction.TopToBottom:
                        return (int)(MainVM.Model.DisplaySettings.Position.Width / 2);
                }
                throw new NotImplementedException();
            }
        }

        public double YSecScaleDivNumberMaximum
        {
            get
            {
                switch (MainVM.Model.NormalInfo.Direction)
                {
                    case Direction.LeftToRight:
                    case Direction.RightToLeft:
                        return (int)(MainVM.Model.DisplaySettings.Position.Height / Model.YAxisSetting.MainScaleDivNumber / 2);
                    case Direction.BottomToTop:
                    case Direction.TopToBottom:
                        return (int)(MainVM.Model.DisplaySettings.Position.Width / Model.YAxisSetting.MainScaleDivNumber / 2);
                }
                throw new NotImplementedException();
            }
        }

        public double YIntergerDigitsMaximun
        {
            get
            {
                return (int)(DecimalDigitsMaximum - Model.YAxisSetting.DecimalDigits);
            }
        }

        public double YDecimalDigitsMaximum
        {
            get
            {
                return (int)(DecimalDigitsMaximum - Model.YAxisSetting.IntergerDigits);
            }
        }

        public ObservableCollection<double> YLineWidthCollection
        {
            get
            {
                return LineWidthCollection;
            }
        }

        /// <summary>
        /// Holds the last computed total. A value given to the setter is replaced on the next read.
        /// </summary>
        private int _xDataLength;

        /// <summary>
        /// Each read recomputes the length as integer digits plus decimal digits, for example 3 + 2
        /// = 5. It then pulls the model's current maximum and minimum constants inside the range
        /// ScaleMinMaxLimitConverter allows for that many digits. Reading this property therefore
        /// writes to the model. The digit handlers raise its notification so a bound view re-reads
        /// it and triggers the clamp.
        /// </summary>
        public int XDataLength
        {
            get
            {
                {
                    _xDataLength = (int)Model.XAxisSetting.IntergerDigits + (int)Model.XAxisSetting.DecimalDigits;
                    var MaxValue = ScaleMinMaxLimitConverter.GetMaxValueByBits(_xDataLength);
                    var MinValue = ScaleMinMaxLimitConverter.GetMinValueByBits(_xDataLength);
                    if (this.Model.XAxisSetting.CurrentMaximum.Constant > MaxValue)
                    {
                        this.Model.XAxisSetting.CurrentMaximum.Constant = MaxValue;
                    }
                    if (Model.XAxisSetting.CurrentMinimum.Constant < MinValue)
                    {
                        Model.XAxisSetting.CurrentMinimum.Constant = MinValue;
                    }
                }
                return this._xDataLength;
            }
            set
            {
                this._xDataLength = value;
                this.NotifyOfPropertyChange(() => this.XDataLength);
            }
        }

        private int _yDataLength;

        /// <summary>
        /// Y counterpart of XDataLength. Each read recomputes the length from the Y digit counts
        /// and clamps the Y current maximum and minimum constants in the model.
        /// </summary>
        public int YDataLength
        {
            get
            {
                {
                    _yDataLength = (int)this.Model.YAxisSetting.IntergerDigits + (int)this.Model.YAxisSetting.DecimalDigits;
                    var MaxValue = ScaleMinMaxLimitConverter.GetMaxValueByBits(_yDataLength);
                    var MinValue = ScaleMinMaxLimitConverter.GetMinValueByBits(_yDataLength);
                    if (this.Model.YAxisSetting.CurrentMaximum.Constant > MaxValue)
                    {
                        this.Model.YAxisSetting.CurrentMaximum.Constant = MaxValue;
                    }
                    if (Model.YAxisSetting.CurrentMinimum.Constant < MinValue)
                    {
                        Model.YAxisSetting.CurrentMinimum.Constant = MinValue;
                    }
                }
                return this._yDataLength;
            }
            set
            {
                this._yDataLength = value;
                this.NotifyOfPropertyChange(() => this.YDataLength);
            }
        }

        private double xAxisMainMinLength;

        /// <summary>
        /// The getter always returns the secondary length plus 1 and overwrites whatever the setter
        /// stored. A secondary length of 3 makes 4 the smallest allowed main length.
        /// </summary>
        public double XAxisMainMinLength
        {
            get
            {
                xAxisMainMinLength = Model.XAxisSetting.SecScaleLength + 1;
                return xAxisMainMinLength;
            }
            set
            {
                xAxisMainMinLength = value;
            }
        }

        private double yAxisMainMinLength;

        /// <summary>
        /// Y counterpart of XAxisMainMinLength: the Y secondary length plus 1, recomputed on every
        /// read.
        /// </summary>
        public double YAxisMainMinLength
        {
            get
            {
                yAxisMainMinLength = Model.YAxisSetting.SecScaleLength + 1;
                return yAxisMainMinLength;
            }
            set
            {
                yAxisMainMinLength = value;
            }
        }
        #endregion

        #region Methods
        public string HelpContextKey
        {
            get
            {
                return "XYChartScale";
            }
        }

        /// <summary>
        /// Supplies a new XYChartScaleView on each call.
        /// </summary>
        protected override object CreateView()
        {
            return new XYChartScaleView();
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();

            // Runs first, so ChannelNumberList is filled and the channel limits are copied before
            // anything reads them.
            UpdateChannelNumberList();

            MainVM.Model.ChannelInfo.ChannelSettingInfos.CollectionChanged += ChannelSettingInfos_CollectionChanged;
            MainVM.Model.ChannelInfo.ChannelSettingInfos.ChildChanged += ChannelSettingInfos_ChildChanged;

            // Resets an index beyond the channel count to 1. Unlike the check in
            // UpdateChannelNumberList, this also runs with zero channels, so index 2 becomes 1
            // even then. With channels present, UpdateChannelNumberList has already applied the
            // same bound.
            if (Model.XAxisSetting.ReferenceChannelIndex > MainVM.Model.ChannelInfo.ChannelSettingInfos.Count)
            {
                Model.XAxisSetting.ReferenceChannelIndex = 1;
            }

            if (Model.YAxisSetting.ReferenceChannelIndex > MainVM.Model.ChannelInfo.ChannelSettingInfos.Count)
            {
                Model.YAxisSetting.ReferenceChannelIndex = 1;
            }

            // Tells the view to re-read the limits against the current direction, size and scale
            // lengths.
            NotifyOfPropertyChange(() => XMainScaleDivNumberMaximum);
            NotifyOfPropertyChange(() => XSecScaleLengthMaximum);
            NotifyOfPropertyChange(() => XSecScaleDivNumberMaximum);

            NotifyOfPropertyChange(() => YMainScaleDivNumberMaximum);
            NotifyOfPropertyChange(() => YSecScaleLengthMaximum);
            NotifyOfPropertyChange(() => YSecScaleDivNumberMaximum);

            // These handlers are attached after the index resets above, so those resets do not
            // re-enter UpdateChannelMaxMin.
            Model.XAxisSetting.PropertyChanged += XAxisSetting_PropertyChanged;
            Model.YAxisSetting.PropertyChanged += YAxisSetting_PropertyChanged;
            MainVM.Model.DisplaySettings.Position.PropertyChanged += Position_PropertyChanged;
        }

        /// <summary>
        /// Any edit inside a channel may change its limits or data type, so the copied values are
        /// refreshed.
        /// </summary>
        void ChannelSettingInfos_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            UpdateChannelMaxMin();
        }

        /// <summary>
        /// Adding or removing channels changes the valid numbers, so the list is rebuilt and the
        /// reference indexes are checked again.
        /// </summary>
        void ChannelSettingInfos_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateChannelNumberList();
        }

        /// <summary>
        /// Channel numbers run from 1 to Count. If Count is 0, the reference checks are
        /// skipped.
        /// </summary>
        private void UpdateChannelNumberList()
        {
            _ChannelNumberList = new List<int>();
            for (int i = 1; i <= MainVM.Model.ChannelInfo.ChannelSettingInfos.Count; i++)
            {
                _ChannelNumberList.Add(i);
            }
            NotifyOfPropertyChange(() => ChannelNumberList);

            // An index above the highest channel number falls back to the first channel. With 3
            // channels, index 5 becomes 1. Indexes at or below the highest number are left as they
            // are.
            if (ChannelNumberList.Count > 0 && Model.XAxisSetting.ReferenceChannelIndex > ChannelNumberList.Max())
            {
                Model.XAxisSetting.ReferenceChannelIndex = ChannelNumberList[0];
            }

            if (ChannelNumberList.Count > 0 && Model.YAxisSetting.ReferenceChannelIndex > ChannelNumberList.Max())
            {
                Model.YAxisSetting.ReferenceChannelIndex = ChannelNumberList[0];
            }

            // Re-copies the limits because a reference index may have just changed.
            UpdateChannelMaxMin();
        }

        private void UpdateChannelMaxMin()
        {
            if (ChannelNumberList.Count > 0)
            {
                var mainVM = MainVM.Items.FirstOrDefault(t => t is XYChartChannelViewModel) as XYChartChannelViewModel;
                if (mainVM != null)
                {
                    var channelSelectInfo = mainVM.Model.ChannelSettingInfos.FirstOrDefault(c => c.ChannelNumber == this.Model.XAxisSetting.ReferenceChannelIndex);
                    if (channelSelectInfo != null)
                    {
                        Model.XAxisSetting.ChannelMaxValue = Convert.ToDouble(channelSelectInfo.XMaximum.Constant);
                        Model.XAxisSetting.ChannelMaxValueType = channelSelectInfo.XMaximum.Type;
                        Model.XAxisSetting.ChannelDataType = channelSelectInfo.DataType;
                        Model.XAxisSetting.ChannelMinValue = Convert.ToDouble(channelSelectInfo.XMinimum.Constant);
                        Model.XAxisSetting.ChannelMinValueType = channelSelectInfo.XMinimum.Type;
                    }

                    channelSelectInfo = mainVM.Model.ChannelSettingInfos.FirstOrDefault(c => c.ChannelNumber == this.Model.YAxisSetting.ReferenceChannelIndex);
                    if (channelSelectInfo != null)
                    {
                        Model.YAxisSetting.ChannelMaxValue = Convert.ToDouble(channelSelectInfo.YMaximum.Constant);
                        Model.YAxisSetting.ChannelMaxValueType = channelSelectInfo.YMaximum.Type;
                        Model.YAxisSetting.ChannelDataType = channelSelectInfo.DataType;
                        Model.YAxisSetting.ChannelMinValue = Convert.ToDouble(channelSelectInfo.YMinimum.Constant);
                        Model.YAxisSetting.ChannelMinValueType = channelSelectInfo.YMinimum.Type;
                    }
                }
            }
        }

        /// <summary>
        /// Only the division-count limits depend on width and height. The scale-length limits do
        /// not, so they are not raised here.
        /// </summary>
        void Position_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => XMainScaleDivNumberMaximum);
            NotifyOfPropertyChange(() => XSecScaleDivNumberMaximum);
            NotifyOfPropertyChange(() => YMainScaleDivNumberMaximum);
            NotifyOfPropertyChange(() => YSecScaleDivNumberMaximum);
        }

        /// <summary>
        /// Maps each changed X setting to the limits that depend on it. A change to integer or
        /// decimal digits also re-raises XDataLength, whose getter clamps the current range. A new
        /// reference channel re-copies that channel's limits.
        /// </summary>
        void XAxisSetting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ScaleSettingInfo.MainScaleLengthProperty.Name)
            {
                NotifyOfPropertyChange(() => XSecScaleLengthMaximum);
            }
            if (e.PropertyName == ScaleSettingInfo.SecScaleLengthProperty.Name)
            {
                NotifyOfPropertyChange(() => XAxisMainMinLength);
            }

            if (e.PropertyName == ScaleSettingInfo.MainScaleLengthProperty.Name)
            {
                NotifyOfPropertyChange(() => XSecScaleLengthMaximum);
            }

            if (e.PropertyName == ScaleSettingInfo.MainScaleDivNumberProperty.Name)
            {
                NotifyOfPropertyChange(() => XSecScaleDivNumberMaximum);
            }

            if (e.PropertyName == ScaleSettingInfo.IntergerDigitsProperty.Name)
            {
                NotifyOfPropertyChange(() => XDecimalDigitsMaximum);
                NotifyOfPropertyChange(() => XDataLength);
            }

            if (e.PropertyName == ScaleSettingInfo.DecimalDigitsProperty.Name)
            {
                NotifyOfPropertyChange(() => XIntergerDigitsMaximun);
                NotifyOfPropertyChange(() => XDataLength);
            }

            if (e.PropertyName == ScaleSettingInfo.ReferenceChannelIndexProperty.Name)
            {
                UpdateChannelMaxMin();
            }
        }

        /// <summary>
        /// Mirrors XAxisSetting_PropertyChanged for the Y axis settings and their Y limits.
        /// </summary>
        void YAxisSetting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ScaleSettingInfo.MainScaleLengthProperty.Name)
            {
                NotifyOfPropertyChange(() => YSecScaleLengthMaximum);
            }
            if (e.PropertyName == ScaleSettingInfo.SecScaleLengthProperty.Name)
            {
                NotifyOfPropertyChange(() => YAxisMainMinLength);
            }

            if (e.PropertyName == ScaleSettingInfo.MainScaleLengthProperty.Name)
            {
                NotifyOfPropertyChange(() => YSecScaleLengthMaximum);
            }

            if (e.PropertyName == ScaleSettingInfo.MainScaleDivNumberProperty.Name)
            {
                NotifyOfPropertyChange(() => YSecScaleDivNumberMaximum);
            }

            if (e.PropertyName == ScaleSettingInfo.IntergerDigitsProperty.Name)
            {
                NotifyOfPropertyChange(() => YDecimalDigitsMaximum);
                NotifyOfPropertyChange(() => YDataLength);
            }

            if (e.PropertyName == ScaleSettingInfo.DecimalDigitsProperty.Name)
            {
                NotifyOfPropertyChange(() => YIntergerDigitsMaximun);
                NotifyOfPropertyChange(() => YDataLength);
            }

            if (e.PropertyName == ScaleSettingInfo.ReferenceChannelIndexProperty.Name)
            {
                UpdateChannelMaxMin();
            }
        }

        /// <summary>
        /// Detaches the same five handlers OnViewOpened attached. Otherwise the chart model and
        /// settings would keep this closed view model referenced and keep invoking it.
        /// </summary>
        protected override void OnViewClosed()
        {
            base.OnViewClosed();

            MainVM.Model.ChannelInfo.ChannelSettingInfos.CollectionChanged -= ChannelSettingInfos_CollectionChanged;
            MainVM.Model.ChannelInfo.ChannelSettingInfos.ChildChanged -= ChannelSettingInfos_ChildChanged;

            Model.XAxisSetting.PropertyChanged -= XAxisSetting_PropertyChanged;
            Model.YAxisSetting.PropertyChanged -= YAxisSetting_PropertyChanged;
            MainVM.Model.DisplaySettings.Position.PropertyChanged -= Position_PropertyChanged;
        }

        /// <summary>
        /// Created once for the type and shared by every instance through both line-width
        /// properties.
        /// </summary>
        private static readonly ObservableCollection<double> LineWidthCollection = new FenviDor.Models.HMI.LineWidthCollection();
        #endregion
    }
}

/*
 * Conductor view-model for a trend chart component's settings, holding six tabs: normal settings,
 * sampling channel, history search and export, scale, cursor window and display settings. The
 * constructor builds these tabs, then syncs the scale tab to the chart direction, to the sampling
 * channels in use and to the time-span mode. While the view is open, changes to direction or
 * time-span mode re-run those sync steps, and a channel-selection message for this chart's data
 * source rebuilds the scale tab's channel list. OK refuses to complete while a used cursor term
 * lacks a valid text library entry, and LocateItem maps location frames to tabs.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Csla.Core.FieldManager;
using Torvoto.Services;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Components.Parts.SamplingChannel.Message;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.View;
using Torvoto.Infrastructure;

namespace FenviDor.Components.Parts.TrendChartPart
{
    [Torvoto.ImmutableKey("TrendChartView")]
    public class TrendChartViewModel : ComponentConductorBase<TrendChartInfo>,
        IHandle<ChannelSelectedIndexChangedMessage>
    {
        /// <summary>
        /// These two tabs are kept in fields because the time-span and scale sync methods change
        /// them after construction.
        /// </summary>
        private readonly HistoryQueryViewModel _historyQueryViewModel;
        private readonly TrendChartScaleViewModel _trendChartScaleViewModel;
        /// <summary>
        /// The sampling channel tab is resolved from the container in the constructor and also
        /// added to Items.
        /// </summary>
        private SamplingChannelViewModel SamplingChannel;
        /// <summary>
        /// Uses the project that is current at the moment this view-model is created.
        /// </summary>
        public TrendChartViewModel(TrendChartInfo item)
            : this(item, HmiServices.ProjectService.CurrentProject)
        {
        }

        public TrendChartViewModel(TrendChartInfo item, IHmiProject project)
            : base(item)
        {
       
            // Resolved before any tab is added, and it is added second, right after the normal
            // settings tab.
            SamplingChannel = GetSamplingChannelViewModel(project);
            Items.Add(new TrendChartNormalViewModel(Model.TrendChartNormalInfo));
            Items.Add(SamplingChannel);
            _historyQueryViewModel = new HistoryQueryViewModel(Model.HistoryDataQueryInfo, true,false);
            Items.Add(_historyQueryViewModel);
            // The scale tab receives this conductor as well as its model.
            _trendChartScaleViewModel = new TrendChartScaleViewModel(Model.TrendChartScaleInfo, this);
      
            Items.Add(_trendChartScaleViewModel);
            TrendChartCursorWindowViewModel trendChartCursorWindowViewModel = new TrendChartCursorWindowViewModel(Model.TrendChartCursorWindowInfo);
            Items.Add(trendChartCursorWindowViewModel);
            Items.Add(new DisplaySettingsWithConditionViewModel(Model.DisplaySettings, true));
            // These three calls run last because they read and write the history and scale tabs
            // created above, and both fields would still be null if the calls ran earlier.
            ScaleViewScaleInfo();
            ScaleViewChannelCollection();
            InitTimeSpanSettings();
        }

        protected override string GetTitleName()
        {
            return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.Name}");
        }
        /// <summary>
        /// Attached only while the view is open, so it re-syncs only for changes raised during that
        /// time.
        /// </summary>
        private void TrendChartNormalInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == TrendChartNormalInfo.DirectionProperty.Name)
            {
                ScaleViewScaleInfo();
            }
            if (e.PropertyName == TrendChartNormalInfo.IsTimeSpanProperty.Name)
            {
                InitTimeSpanSettings();
            }
        }

        private void InitTimeSpanSettings()
        {
            // Time-span mode forces the X scale to time, turns search off and hides both the
            // search panel and the X-by-point option.
            if (Model.TrendChartNormalInfo.IsTimeSpan)
            {
                _historyQueryViewModel.IsSearchVisible = Visibility.Collapsed;
                _historyQueryViewModel.Model.EnableSearch = false;
                _trendChartScaleViewModel.Model.XScaleValueType = TrendChartXScaleValueType.UseTime;
                _trendChartScaleViewModel.Model.ShowTime = true;
                _trendChartScaleViewModel.IsXScaleUsePointVisible = Visibility.Collapsed;
            }
            else
            {
                // Leaving time-span mode only restores visibility, so EnableSearch and the X scale
                // type keep the values they already had.
                _historyQueryViewModel.IsSearchVisible = Visibility.Visible;
                _trendChartScaleViewModel.IsXScaleUsePointVisible = Visibility.Visible;
            }
        }
        private void DataSourceChannelInfoCollection_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            ScaleViewChannelCollection();
        }
        private void ScaleViewScaleInfo()
        {
            // For these four directions the X bisection comes from the chart width and the Y
            // bisection from the height, so a 400x300 chart gives 200 and 150. Each axis length is
            // taken from the matching display dimension.
            if (Model.TrendChartNormalInfo.Direction == TrendChartDirectionType.RightToLeft || Model.TrendChartNormalInfo.Direction == TrendChartDirectionType.LeftToRight
                || Model.TrendChartNormalInfo.Direction == TrendChartDirectionType.Horizontal || Model.TrendChartNormalInfo.Direction == TrendChartDirectionType.Vertical)
            {
                _trendChartScaleViewModel.XAxisMainMaxBisection = Model.DisplaySettings.Position.Width / 2d;
                _trendChartScaleViewModel.YAxisMainMaxBisection = Model.DisplaySettings.Position.Height / 2d;
                _trendChartScaleViewModel.XAxisMainMaxLength = Torvoto.Core.AppService.Invoke<int>("GetCurrentDisplayX", new object[0]);
                _trendChartScaleViewModel.YAxisMainMaxLength = Torvoto.Core.AppService.Invoke<int>("GetCurrentDisplayY", new object[0]);
            }
            // Up and Down swap these roles, so the same 400x300 chart gives a Y bisection of 200
            // and an X bisection of 150, and the X length comes from the display height query. Any
            // other direction leaves the scale values unchanged.
            if (Model.TrendChartNormalInfo.Direction == TrendChartDirectionType.Up || Model.TrendChartNormalInfo.Direction == TrendChartDirectionType.Down)
            {
                _trendChartScaleViewModel.YAxisMainMaxBisection = Model.DisplaySettings.Position.Width / 2d;
                _trendChartScaleViewModel.XAxisMainMaxBisection = Model.DisplaySettings.Position.Height / 2d;
                _trendChartScaleViewModel.XAxisMainMaxLength = Torvoto.Core.AppService.Invoke<int>("GetCurrentDisplayY", new object[0]);
                _trendChartScaleViewModel.YAxisMainMaxLength = Torvoto.Core.AppService.Invoke<int>("GetCurrentDisplayX", new object[0]);
            }
        }
        private void ScaleViewChannelCollection()
        {
            // A new collection replaces the old one on every call, so ids from an earlier rebuild
            // are not kept.
            _trendChartScaleViewModel.ChannelCollection = new ObservableCollection<int>();
            // A missing sampling channel or configure list falls through to the final reset of
            // ChannelValue to 0.
            SamplingChannelConfigureDataList configureCollection = Model.SamplingChannel?.Configures;
            if (configureCollection != null)
            {
                foreach (SamplingChannelConfigureData item in configureCollection)
                {
                    // Only channels marked in use are offered: configures with ids 1, 2 and 3, of
                    // which 1 and 3 are in use, give the list [1, 3].
                    if (item.IsUse)
                    {
                        _trendChartScaleViewModel.ChannelCollection.Add(item.Id);
                    }
                }
                // If no channel is in use, or ChannelValue is 0 or less, the selection is reset to
                // 0 below.
                if (_trendChartScaleViewModel.ChannelCollection.Count > 0 && _trendChartScaleViewModel.Model.ChannelValue > 0)
                {
                    // With a Custom Y scale the channel's limits are not copied. Only when both bounds
                    // are constants is the data type forced to Double.
                    if (_trendChartScaleViewModel.Model.YScaleValueType == TrendChartYScaleValueType.Custom)
                    {
                        if (_trendChartScaleViewModel.Model.Minimum.Type == NumberType.Constant && _trendChartScaleViewModel.Model.Maximum.Type == NumberType.Constant)
                        {
                            _trendChartScaleViewModel.Model.ChannelDataType = DataType.Double;
                        }
                        return;
                    }
                    // The rule check runs before the value is read for the lookup below.
                    _trendChartScaleViewModel.Model.CheckChannelValueRule();
                    int channelValue = _trendChartScaleViewModel.Model.ChannelValue;
                  
                    // A selected channel that is no longer in use is cleared to 0.
                    if (!_trendChartScaleViewModel.ChannelCollection.Contains(channelValue))
                    {                 
                        _trendChartScaleViewModel.Model.ChannelValue = 0;
                    }
                    else
                    {
                     
                        // SelectedIndex is a position in the list of channels in use, so with [1,
                        // 3] and ChannelValue 3 it becomes 1.
                        _trendChartScaleViewModel.SelectedIndex = _trendChartScaleViewModel.ChannelCollection.IndexOf(channelValue);
                        // The configure list is indexed by channelValue - 1, which treats channel
                        // ids as 1-based positions, so ChannelValue 3 reads
                        // configureCollection[2].
                        SamplingChannelSettingData setting = configureCollection[channelValue - 1].ChannelSetting;
                        // Without a channel setting, the scale model keeps the limit values it
                        // already had.
                        if (setting == null)
                        {
                      
                            return;
                        }
                        // Both limits come from the channel's constants. The data type comes from
                        // the bound variable when there is one and otherwise from the constant's
                        // runtime type, and only the maximum decides ChannelDataType.
                        _trendChartScaleViewModel.Model.ChannelMaxValue = Convert.ToDouble(setting.MaxValue.Constant);
                        _trendChartScaleViewModel.Model.ChannelMaxValueType = setting.MaxValue.VariableType.ToNumberType();
                        _trendChartScaleViewModel.Model.ChannelDataType = setting.MaxValue.Variable?.DataType ??
                                                                            GetChannelTypeByValue(setting.MaxValue.Constant);
                        _trendChartScaleViewModel.Model.ChannelMinValue = Convert.ToDouble(setting.MinValue.Constant);
                        _trendChartScaleViewModel.Model.ChannelMinValueType = setting.MinValue.VariableType.ToNumberType();
                       
                    }
    
                    // Every path through this case returns here or earlier, so the resets below
                    // apply only to the other cases.
                    return;
                }
                _trendChartScaleViewModel.Model.ChannelValue = 0;
                return;
            }
            _trendChartScaleViewModel.Model.ChannelValue = 0;
        }
        /// <summary>
        /// Single or Double values map to Double; any other type maps to Word. A null constant
        /// would throw on GetType.
        /// </summary>
        private DataType GetChannelTypeByValue(object maxValueConstant)
        {
            // The check uses the type's short name: 2.5f (Single) or 2.5 (Double) gives Double,
            // while 10 (Int32) gives Word.
            Type type = maxValueConstant.GetType();
            if (type.Name.Equals("Single") || type.Name.Equals("Double"))
            {
                return DataType.Double;
            }
            return DataType.Word;
        }
        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // Attached here and detached in OnViewClosed, so the model does not keep calling this
            // handler after the view closes.
            Model.TrendChartNormalInfo.PropertyChanged += TrendChartNormalInfo_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            // The model's cursor data area length is set before the base close logic runs.
            Model.SetCursorDataAreaLength();
            base.OnViewClosed();
            Model.TrendChartNormalInfo.PropertyChanged -= TrendChartNormalInfo_PropertyChanged;
        }
  
        protected override object CreateView()
        {
            return new ConductorBaseView();
        }

        /// <summary>
        /// Acts only when both ids are present and the message's data source equals this chart's
        /// sample, so messages for other data sources are ignored.
        /// </summary>
        public void Handle(ChannelSelectedIndexChangedMessage message)
        {
            if (Model.SamplingChannel?.SampleId != null)
            {
                if (message.DataSourceId != null)
                {
                    if (message.DataSourceId.Value == Model.SamplingChannel.SampleId.Value)
                    {
                        ScaleViewChannelCollection();
                    }
                }
            }
        }
        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            // Each frame maps to the first tab of the matching type, and the constructor adds one
            // tab of each type.
            if (locationFrame == TrendChartLocationTable.NormalInfo)
            {
                return Items.First(t => t is TrendChartNormalViewModel);
            }
            if (locationFrame == TrendChartLocationTable.ChannelInfo)
            {
                return Items.First(t => t is SamplingChannelViewModel);
            }
            if (locationFrame == TrendChartLocationTable.SearchAndExportInfo)
            {
                return Items.First(t => t is HistoryQueryViewModel);
            }
            if (locationFrame == TrendChartLocationTable.ScaleInfo)
            {
                return Items.First(t => t is TrendChartScaleViewModel);
            }
            if (locationFrame == TrendChartLocationTable.DisplaySettingsInfo)
            {
                return Items.First(t => t is DisplaySettingsWithConditionViewModel);
            }
            if (locationFrame == TrendChartLocationTable.TrendChartCursorWindowModel)
            {
                return Items.First(t => t is TrendChartCursorWindowViewModel);
            }
            return base.LocateItem(locationFrame);
        }



        private SamplingChannelViewModel GetSamplingChannelViewModel(IHmiProject project)
        {
            // The view-model and its info object both come from the IoC container. The info is
            // loaded from this chart's sampling channel model with the given project's device,
            // address label, data sample and language services and the event aggregator.
            var vm = IoC.Resolve<SamplingChannelViewModel>();

            vm.Model = IoC.Resolve<SamplingChannelInfo>().Load(Model.SamplingChannel,
                project.Services.DeviceService, project.Services.AddressLabelService,
                project.Services.DataSampleService, IoC.Resolve<IEventAggregator>(), project.Services.LanguageConfigurationService);

        

            return vm;
        }
  

        public override void OK()
        {
            // The check applies only when the cursor window is in use without labels and has at
            // least one term.
            if (Model.TrendChartCursorWindowInfo != null && Model.TrendChartCursorWindowInfo.UseWindowInfo
                && !Model.TrendChartCursorWindowInfo.IsUseLable && Model.TrendChartCursorWindowInfo.TrendChartCursorTerm != null
                && Model.TrendChartCursorWindowInfo.TrendChartCursorTerm.Count > 0)
            {
                foreach (TrendChartCursorTermInfo item in Model.TrendChartCursorWindowInfo.TrendChartCursorTerm.Where(
                        x => x.IsUse))
                {
                    // An exception thrown while checking one term is caught, and the loop moves on
                    // to the next term.
                    try
                    {
                        // The first used term whose text library id is empty or unknown shows a
                        // message and returns, so base.OK is not called.
                        if (item.TitleTxtLibId == Guid.Empty)
                        {
                            string message = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.TextLibDataIsNull}");

                            Services.Fs.MessageService.ShowMessage(message, null);
                            return;
                        }
                        // This looks up the project that is current now, which is not necessarily
                        // the one passed to the constructor.
                        if (!HmiServices.ProjectService.CurrentProject.Services.TextLibService.TextItemExists(item.TitleTxtLibId))
                        {
                            string message = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.TextLibDataIsNull}");

                            Services.Fs.MessageService.ShowMessage(message, null);
                            return;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }


            // Reached when the check did not apply or no used term failed it.
            base.OK();
        }
    }
}

/*
 * Drives the data-source channel page, keeping up to three child view models active at once: the
 * data-sample picker, the channel list of the chosen sample, and the settings of one selected
 * channel. It keeps them in step with the model's SampleId and Configures. Picking a sample raises
 * a property change that builds, refreshes or drops the channel list, writes the sample id back to
 * the model and publishes which channels are in use. Channel-selection messages for the same
 * sample create, refill or remove the settings view, and create default channel settings on first
 * use. Locate hands a location path to whichever child owns the next frame.
 */
using Csla;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Components.Common;
using FenviDor.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Components.Common.DataSample;
using FenviDor.Hmi.Components.Parts.SamplingChannel.Message;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Services;
using FenviDor.View;
using ICSharpCode.Core;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace FenviDor.Hmi.Components.Parts.SamplingChannel
{
    /// <summary>
    /// 采集通道试图
    /// </summary>
    public sealed class SamplingChannelViewModel : ConductorWithModel<object, SamplingChannelInfo>.Collection.AllActive, ILocator,
        IHandle<ChannelSelectedIndexChangedMessage>,
        IHandle<Models.Components.Parts.SamplingChannel.ChannelConfigureCollectionChangedMessage>
    {
        #region  Fields

        /// <summary>
        /// Every child view model below comes from this resolver; each child field starts null and
        /// is filled only through it.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// Channel list of the chosen sample; it exists only while a model, a non-empty selection
        /// and a current project are all present, and UpdateViewModel removes it otherwise.
        /// </summary>
        private DataSourceInfoViewModel _dataSourceInfoView;
        /// <summary>
        /// Settings of the single channel currently selected; null whenever no in-use channel is
        /// selected or no sample is chosen.
        /// </summary>
        private SamplingChannelSettingViewModel _channelSettingView;
        /// <summary>
        /// Sample picker, created in OnInitialize and kept for the life of this conductor.
        /// </summary>
        private DataSampleControlViewModel _dataSampleView;

        #endregion

        #region Properties

        /// <summary>
        /// 验证错误信息
        /// </summary>
        public string ValidationErrorMessages
        {
            // Recomputed from the model's validation state on every read rather than cached.
            get { return ModelHelper.GetValidationErrorMessages(this.Model); }
        }

        /// <summary>
        /// 数据对象的视图
        /// </summary>
        public DataSourceInfoViewModel DataSourceInfoView
        {
            get { return _dataSourceInfoView; }
            private set
            {
                // Assigning the same reference returns early, so no PropertyChanged is raised for
                // a no-op; the other two child setters follow the same rule.
                if (value == _dataSourceInfoView)
                {
                    return;
                }
                _dataSourceInfoView = value;
                NotifyOfPropertyChange(() => DataSourceInfoView);
            }
        }

        /// <summary>
        /// 通道设置的视图
        /// </summary>
        public SamplingChannelSettingViewModel ChannelSettingView
        {
            get { return _channelSettingView; }
            private set
            {
                if (value == _channelSettingView)
                {
                    return;
                }
                _channelSettingView = value;
                NotifyOfPropertyChange(() => ChannelSettingView);
            }
        }


        /// <summary>
        /// 数据采集的视图
        /// </summary>
        public DataSampleControlViewModel DataSampleView
        {
            get { return _dataSampleView; }
            private set
            {
                if (value == _dataSampleView)
                {
                    return;
                }
                _dataSampleView = value;
                NotifyOfPropertyChange(() => DataSampleView);
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// 采集通道的构造函数
        /// </summary>
        public SamplingChannelViewModel(IDependencyResolver resolver)
        {
            if (resolver == null) throw new ArgumentNullException("resolver");
            _resolver = resolver;
            // The display name is resolved once from the string resources at construction.
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartChannelView.Name}");
        }

        #endregion

        #region Overrides

        /// <summary>
        /// 初始化数据采集视图，注册通知
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            //注入数据采集的配置界面的ViewModel
            DataSampleView = _resolver.Resolve<DataSampleControlViewModel>();
            // A null model or an empty sample id selects Guid.Empty, which UpdateViewModel treats
            // as no sample.
            DataSampleView.SelectedDataSample = Model?.SampleId ?? default(Guid);
            this.ActivateItem(DataSampleView);
            //更新视图
            if (DataSampleView.SelectedDataSample != Guid.Empty &&
               HmiServices.ProjectService.CurrentProject != null &&
               HmiServices.ProjectService.CurrentProject.Services.DataSampleService.Exists(DataSampleView.SelectedDataSample))
            {
                // The channel list is built only if the stored sample still exists in the current
                // project; otherwise the page opens with just the picker and the model's SampleId
                // is left untouched.
                UpdateViewModel();
            }

            // Subscribed only after the initial selection and update, so setting
            // SelectedDataSample above does not re-enter the handler; OnDeactivate removes it on
            // close.
            DataSampleView.PropertyChanged += DataSampleView_PropertyChanged;
        }

        /// <summary>
        /// 视图加载完立即加载验证
        /// </summary>
        /// <param name="view"></param>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // Runs the SampleId rule once the view is shown, so its validation state appears
            // without waiting for an edit.
            Model?.CheckRule(SamplingChannelInfo.SampleIdProperty);
        }


        /// <summary>
        /// 视图解除激活状态执行
        /// </summary>
        /// <param name="close"></param>
        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);

            // Unhooked only on close; a plain deactivate keeps the subscription, so the handler
            // works again after reactivation.
            if (close)
            {
                if (DataSampleView != null)
                {
                    DataSampleView.PropertyChanged -= DataSampleView_PropertyChanged;
                }
            }
        }

        #endregion

        #region  Method

        /// <summary>
        /// 数据采集的修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataSampleView_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change of the selected sample is handled; other picker properties are
            // ignored.
            if (e.PropertyName == "SelectedDataSample")
            {
                // After this call DataSourceInfoView is non-null exactly when the new selection
                // was accepted, which picks the branch below.
                UpdateViewModel();

                if (DataSourceInfoView != null)
                {
                    // A new sample always selects its first channel, so the type below is read
                    // from channel 0 and is skipped when the sample has no channels.
                    DataSourceInfoView.SelectedIndex = 0;
                    if (ChannelSettingView == null)
                    {
                        return;
                    }

                    var channelType = DataSourceInfoView.DataSampleInfo.PropertyInfo.UseSerialAddress ?
                        DataSourceInfoView.DataSampleInfo.ChannelConfigInfo.ChannelInfos.FirstOrDefault()?.ChannelType :
                        DataSourceInfoView.DataSampleInfo.NonSerialInfo.ChannelInfos.FirstOrDefault()?.ChannelType;
                    if (channelType == null)
                    {
                        return;
                    }
                    // A String channel keeps the settings view's current data type instead of
                    // overriding it; any other type replaces it.
                    var type = channelType == Hmi.DataType.String ? ChannelSettingView.ChannelDataType : channelType.Value;
                    ChannelSettingView.SetChannelDataType(type, true);
                }
                else
                {
                    // With no sample accepted, channel settings no longer apply, so the settings
                    // child is closed and dropped.
                    DeactivateItem(ChannelSettingView, true);
                    ChannelSettingView = null;
                }
            }
        }


        /// <summary>
        /// 更新界面
        /// </summary>
        private void UpdateViewModel()
        {
            // A sample is accepted only when there is a model, a non-empty selection and an open
            // project.
            if (Model != null &&
                 DataSampleView.SelectedDataSample != Guid.Empty &&
                HmiServices.ProjectService.CurrentProject != null)
            {
                Model.SampleId = DataSampleView.SelectedDataSample;
                // The channel list is created and activated once and then reused; later selections
                // only update its Id.
                if (DataSourceInfoView == null)
                {
                    DataSourceInfoView = _resolver.Resolve<DataSourceInfoViewModel>();
                    DataSourceInfoView.Model = Model;
                    this.ActivateItem(DataSourceInfoView);
                }

                DataSourceInfoView.Id = Model?.SampleId;
            }
            else
            {
                // Clearing the selection closes the channel list and resets the model's SampleId
                // to Guid.Empty, so the model matches the picker.
                DeactivateItem(DataSourceInfoView, true);
                DataSourceInfoView = null;
                if (Model != null)
                {
                    Model.SampleId = Guid.Empty;
                }
            }

            // Published on both branches so listeners get the ids of in-use channels for the
            // current sample; with no model both fields are null.
            var message = new ChannelIsUseChangedMessage()
            {
                IsUseCollection = Model?.Configures?
                .Where(p => p.IsUse)
                .Select(p => p.Id).ToList(),
                DataSourceId = Model?.SampleId
            };

            EventAggregator.Publish(message);
        }


        /// <summary>
        /// 通道配置视图的定位
        /// </summary>
        /// <param name="message"></param>
        public void Handle(ChannelSelectedIndexChangedMessage message)
        {
            var tmpId = message.DataSourceId;
            var modelId = Model.SampleId;
            // Messages for a different data source are ignored.
            if (tmpId != modelId)
            {
                return;
            }

            var index = message.SelectedIndex;

            //设置为折线标记
            if (message.IsLineMarkDefault)
            {
                // A line-mark default request only prepares that channel's settings and leaves the
                // settings view as it is.
                SetLineMarkAsDefault(index);
                return;
            }

            // An index of -1 or past the end, or a channel not in use, falls through to closing
            // the settings view; for example, with 3 configures, index 3 closes it.
            if (Model?.Configures != null && index > -1)
            {
                if (Model?.Configures.Count > index && Model.Configures[index].IsUse)
                {
                    if (ChannelSettingView == null)
                    {
                        // The first selection builds the settings view and fills it before
                        // activation, so it is shown with its model already set; later selections
                        // only refill it.
                        ChannelSettingView = _resolver.Resolve<SamplingChannelSettingViewModel>();
                        InitModel(index);
                        this.ActivateItem(ChannelSettingView);
                        return;
                    }
                    InitModel(index);
                    return;
                }
            }
            DeactivateItem(ChannelSettingView, true);
            ChannelSettingView = null;
        }


        /// <summary>
        /// 消息传递
        /// </summary>
        /// <param name="message"></param>
        public void Handle(Models.Components.Parts.SamplingChannel.ChannelConfigureCollectionChangedMessage message)
        {
            // Refreshing first makes Model.SampleId equal to the picker selection, or Guid.Empty
            // if it was rejected, before the ids are compared.
            UpdateViewModel();

            //更改Model中的Configures数据值的代码
            if (Model?.SampleId == message.DataSampleId)
            {
                if (Model?.SampleId == Guid.Empty || Model == null || Model.SampleId == null)
                {
                    Model.Configures = null;
                }
                else
                {
                    // The configures are reloaded from the model's stored data; an equal count is
                    // taken as unchanged and returns without the second refresh.
                    var tmpConfigures = _resolver.Resolve<SamplingChannelConfigureInfoList>().Load(Model.Data.Configures, Model.DeviceService, Model.AddressLabelService);
                    if (tmpConfigures.Count == Model.Configures.Count)
                    {
                        return;
                    }
                    Model.Configures = tmpConfigures;
                }
            }
            // Refreshes again so the published in-use ids reflect the replaced configures.
            UpdateViewModel();
        }
        #endregion


        #region Private Methods
        /// <summary>
        /// 填充通道配置中的ChannelSetting（初始化）
        /// </summary>
        /// <param name="index"></param>
        private void InitModel(int index)
        {
            if (Model == null)
            {
                return;
            }

            // Reads the type at the same index from the serial or non-serial channel list,
            // whichever the sample uses, so the index must be valid in that list.
            var channelType = DataSourceInfoView.DataSampleInfo.PropertyInfo.UseSerialAddress ?
                DataSourceInfoView.DataSampleInfo.ChannelConfigInfo.ChannelInfos[index].ChannelType :
                DataSourceInfoView.DataSampleInfo.NonSerialInfo.ChannelInfos[index].ChannelType;
            // Same String rule as in the sample-change handler: the view's current data type is
            // kept.
            var type = channelType == Hmi.DataType.String ? ChannelSettingView.ChannelDataType : channelType;
            ChannelSettingView.SetChannelDataType(type, false);

            // Settings are created once per channel, with a constant range of 0 to 100 and no
            // marks or statistics; an existing setting is kept with its edits.
            if (Model.Configures[index].ChannelSetting == null)
            {
                Model.Configures[index].ChannelSetting = _resolver.Resolve<SamplingChannelSettingInfo>().Load(new SamplingChannelSettingData(
                    new SamplingChannelSettingDto
                    {
                        IsDotMark = false,
                        IsLineMark = false,
                        UseStatistics = false,
                        MaxValue = new VariableDto
                        {
                            VariableType = FenviDor.Components.Common.VariableTypeDto.Constant,
                            Constant = 100
                        },
                        MinValue = new VariableDto
                        {
                            VariableType = FenviDor.Components.Common.VariableTypeDto.Constant,
                            Constant = 0
                        }
                    }),
                     Model.DeviceService, Model.AddressLabelService, type);
            }
            // The view gets the channel's own setting object by reference, not a copy, and the
            // channel id identifies which configure it edits.
            ChannelSettingView.Model = Model.Configures[index].ChannelSetting;
            ChannelSettingView.ChannelId = Model.Configures[index].Id;
        }


        /// <summary>
        /// 设置为折线型
        /// </summary>
        /// <param name="index"></param>
        private void SetLineMarkAsDefault(int index)
        {
            // Any exception, such as an index out of range or no channel list, is swallowed, and
            // the channel's setting is left as it was.
            try
            {
                if (Model == null)
                {
                    return;
                }

                var channelType = DataSourceInfoView.DataSampleInfo.PropertyInfo.UseSerialAddress ?
                DataSourceInfoView.DataSampleInfo.ChannelConfigInfo.ChannelInfos[index].ChannelType :
                DataSourceInfoView.DataSampleInfo.NonSerialInfo.ChannelInfos[index].ChannelType;
                // Without a settings view a String channel stays String; with one, the view's
                // current type is reused.
                var type = channelType == Hmi.DataType.String ? (ChannelSettingView == null ? Hmi.DataType.String : ChannelSettingView.ChannelDataType) : channelType;

                // Only a channel without settings gets the line-mark default, a solid blue line of
                // width 1 plus the usual 0 to 100 range; a channel that already has settings is
                // left unchanged.
                if (Model.Configures[index].ChannelSetting == null)
                {
                    Model.Configures[index].ChannelSetting = _resolver.Resolve<SamplingChannelSettingInfo>().Load(new SamplingChannelSettingData(
                new SamplingChannelSettingDto
                {
                    IsDotMark = false,
                    IsLineMark = true,
                    UseStatistics = false,

                    MaxValue = new VariableDto
                    {
                        VariableType = FenviDor.Components.Common.VariableTypeDto.Constant,
                        Constant = 100
                    },
                    MinValue = new VariableDto
                    {
                        VariableType = FenviDor.Components.Common.VariableTypeDto.Constant,
                        Constant = 0
                    },
                    DynamicLineSetting = new DynamicLineProjectionDto
                    {
                        IsXAxisProjection = false,
                        UseDynamicLineColor = false,
                        LineMarkSetting = new FenviDor.Components.Common.LineMarkSetting.LineMarkSettingDto
                        {
                            DashStyleType = FenviDor.GraphicsDesigner.Presentation.Media.DashStyleTypeDto.Solid,
                            Width = 1,
                            Color = "Blue"
                        }
                    }
                }),
                Model.DeviceService, Model.AddressLabelService, type);
                }
            }
            catch (System.Exception)
            {
                // ignored
            }
        }
        #endregion

        #region Locator Members

        /// <summary>
        /// 定位
        /// </summary>
        /// <param name="locatingContext"></param>
        /// <param name="token"></param>
        /// <param name="errorCallback"></param>
        /// <returns></returns>
        public Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<Error> errorCallback)
        {
            // The next frame is only peeked here; the chosen child consumes it itself, except for
            // channel settings, where this method dequeues it.
            var frame = locatingContext.Peek<FenviDor.Locating.IdentityLocationFrame>();
            if (frame == TrendChartLocationTable.DataSourceIdProperty)  //数据对象
            {
                DataSampleView.Locate(locatingContext, token, errorCallback);
            }
            else if (frame == TrendChartLocationTable.ChannelHiddenAddress) //数据对象隐藏型的配置界面
            {
                DataSourceInfoView.Locate(locatingContext, token, errorCallback);
            }
            else if (frame == TrendChartLocationTable.ChannelSettingsInfo)  //通道配置
            {
                locatingContext.Dequeue<FenviDor.Locating.IdentityLocationFrame>();
                // Positioning a channel needs a model with configures and a following frame;
                // otherwise the consumed frame leads to nothing.
                if (Model != null && Model.Configures.Any() && locatingContext.HasFrame)
                {
                    //等到数据对象加载完毕后再定位
                    Caliburn.Micro.View.ExecuteOnLoad(this.DataSourceInfoView.GetView() as FrameworkElement, new RoutedEventHandler((sender, e) =>
                    {
                    // The index frame is read only when the deferred handler runs, so it and the
                    // frames after it stay queued until the channel list's view has loaded.
                    var index = locatingContext.Dequeue<FenviDor.Locating.IndexLocationFrame>().Index;
                        DataSourceInfoView.SelectedIndex = index;
                        ChannelSettingView.Locate(locatingContext, token, errorCallback);
                    }));
                }
            }
            // Returns a completed task at once; the child Locate calls, including the deferred
            // one, are not awaited.
            return TaskExtensions.FromResult();
        }
        #endregion
    }
}

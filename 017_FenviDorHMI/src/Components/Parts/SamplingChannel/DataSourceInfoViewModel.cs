/*
 * Presents one sampling data source in the trend chart's channel panel. It looks up the matching
 * DataSampleInfo in the current project, turns its settings into display strings, and keeps each
 * channel's curve names and units localized. It listens to its own PropertyChanged and to the
 * model's, so setting Id or Model.SampleId reloads the source, raises notifications for every
 * derived string through UpdateChannelInfo and marks the channels used through CheckAll. Selection
 * and use changes are published on the EventAggregator as ChannelSelectedIndexChangedMessage and
 * ChannelIsUseChangedMessage. The hidden-trigger address editor is created from the resolver and
 * activated when UseHiddenReg is set or when a locating request targets it.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using ContinuousLinq;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Components.Parts.SamplingChannel.Message;
using AsyncError = FenviDor.Asynchronous.Error;
using FenviDor.Asynchronous;
using FenviDor.Components.Common.LocalizedLanguage;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using FenviDor.HMI;
using FenviDor.Locating;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.View;
using Caliburn.Micro;
using Torvoto.Infrastructure;
using FenviDor;

namespace FenviDor.Hmi.Components.Parts.SamplingChannel
{
    /// <summary>
    /// Class DataSourceInfoViewModel.
    /// 定义数据源信息ViewModel
    /// </summary>
    public class DataSourceInfoViewModel : ConductorWithModel<object, SamplingChannelInfo>, ILocator
    {
        #region Private Fields
        /// <summary>
        /// Creates a fresh SmartAddressViewModel each time the hidden address editor is shown, in
        /// UpdateHiddenReg and in Locate.
        /// </summary>
        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// Only ever replaced, not cleared: when UseHiddenReg turns off, the last editor stays here
        /// and only the active item changes.
        /// </summary>
        private SmartAddressViewModel _hideAddressView;
        private DataSampleInfo _dataSampleInfo;
        private Guid? _id;
        private int _selectedIndex;
        private SamplingChannelConfigureInfo _configureInfo;
        #endregion Private Fields

        #region Public Ctros

        /// <summary>
        /// Initializes a new instance of the <see cref="DataSourceInfoViewModel" /> class.
        /// </summary>
        /// <param name="resolver">The resolver.</param>
        /// <exception cref="System.ArgumentNullException">resolver</exception>
        public DataSourceInfoViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
            // Subscribing to its own notifications routes SelectedIndex, ConfigureInfo and Id
            // changes through one handler; OnDeactivate removes it on close.
            PropertyChanged += DataSourceInfoViewModel_PropertyChanged;
            // The field starts at 0, so this assignment does raise a notification; the handler
            // ignores negative indexes, so no message is published for this initial value.
            SelectedIndex = -1;
        }

        #endregion Public Ctros

        #region Public Properties

        public ILanguageConfigurationService LanguageConfigurationService { get; set; }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            UpdateHiddenReg();
            Model.UseLabel = true;
            // Language id 0 is treated as unset and replaced by 1, the same value the
            // selected-language field starts with.
            if(Model.DisplayLanguage == 0)
                Model.DisplayLanguage = 1;

            LanguageConfigurationService = Model.LanguageConfigurationService;
            // The service must be copied from the model first, since Languages and OpenConfig both
            // go through this property.
            Languages = LanguageConfigurationService.GetLanguageItems();
            // _selectedLanguageId already holds 1, so this assignment returns early from the
            // setter and changes nothing.
            SelectedLanguageId = 1;
            if(Model.DisplayLanguage == 0)
                Model.DisplayLanguage = 1;
            // The setter does its work only when the display language differs from 1; e.g.
            // DisplayLanguage 2 adds a language-2 curve-name and unit entry to each channel
            // lacking one.
            SelectedLanguageId = Model.DisplayLanguage;
            

        }

        /// <summary>
        /// 数据采样通道隐藏触发地址.
        /// </summary>
        [NotNull]
        public SmartAddressViewModel HideAddressView
        {
            get { return _hideAddressView; }
            private set
            {
                if(value == _hideAddressView) return;
                _hideAddressView = value;
                this.NotifyOfPropertyChange(() => HideAddressView);
            }
        }

        /// <summary>
        /// 数据采样配置信息
        /// </summary>
        public DataSampleInfo DataSampleInfo
        {
            get { return _dataSampleInfo; }
            set
            {
                _dataSampleInfo = value;
                this.NotifyOfPropertyChange(() => DataSampleInfo);
            }
        }

        /// <summary>
        /// Gets the 配置 identifier.
        /// </summary>
        /// <value>The 配置 identifier.</value>
        public Guid? Id
        {
            get { return _id; }
            set
            {
                _id = value;
                this.NotifyOfPropertyChange(() => Id);
            }
        }

        /// <summary>
        /// 触发方式
        /// </summary>
        public string TriggerType
        {
            get
            {
                // Joins the sample-mode text and the cycle or trigger address with no separator;
                // null while no source or property info is loaded.
                if(DataSampleInfo?.PropertyInfo != null)
                    return DataSampleInfo.PropertyInfo.DataSampleModeString + DataSampleInfo.PropertyInfo.CycleOrTriggerAddress;
                return null;
            }
        }

        /// <summary>
        ///采样数量
        /// </summary>
        public string DataSamplesCount
        {
            get
            {
                // Takes the per-pipe count from the serial channel settings when serial addressing
                // is used, else from the non-serial settings, formatted with the invariant
                // culture.
                if(DataSampleInfo != null)
                    return ((DataSampleInfo.PropertyInfo.UseSerialAddress
                                           ? DataSampleInfo.ChannelConfigInfo.EachPipeNum
                                           : DataSampleInfo.NonSerialInfo.EachPipeNum))
                        .ToString(CultureInfo.InvariantCulture);
                return null;
            }
        }

        /// <summary>
        ///暂停地址
        /// </summary>
        public string PauseAddress
        {
            // Three outcomes: null with no property info, the pause address abbreviation when
            // pause control is on, otherwise the localized not-used text.
            get { return DataSampleInfo?.PropertyInfo != null ? DataSampleInfo.PropertyInfo.IsPauseControl ? DataSampleInfo.PropertyInfo.PauseAddress.Abbreviation : ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartChannelView.NoUse}") : null; }
        }

        /// <summary>
        ///清空地址
        /// </summary>
        public string ClearAddress
        {
            // Same three outcomes as PauseAddress, using the clear-control flag and the clear
            // address.
            get { return DataSampleInfo?.PropertyInfo != null ? DataSampleInfo.PropertyInfo.IsClearControl ? DataSampleInfo.PropertyInfo.ClearAddress.Abbreviation : ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartChannelView.NoUse}") : null; }
        }

        /// <summary>
        ///历史数据
        /// </summary>
        public string HistoryData
        {
            get
            {
                if(DataSampleInfo?.PropertyInfo != null)
                {
                    var saveTo = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartChannelView.SaveTo}");
                    var unrollTo = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartChannelView.UnSaveTo}");
                    // HMI and SD get the localized save-to prefix followed by the target name,
                    // UnSave gets the not-saved text, and any other target gives an empty string
                    // rather than null.
                    switch(DataSampleInfo.PropertyInfo.HistoryDataSaveInfo.Target)
                    {
                        case HistoryDataSaveTarget.HMI:
                            return saveTo + "HMI";

                        case HistoryDataSaveTarget.UnSave:
                            return unrollTo;

                        case HistoryDataSaveTarget.SD:
                            return saveTo + "SD";

                        default:
                            return "";
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the maximum items.
        /// </summary>
        /// <value>The maximum items.</value>
        public string MaxItems
        {
            get
            {
                // For the HMI target the value shown is MaxMemory, for every other target
                // MaxLimit; with no source loaded the comparison is false and the null-conditional
                // chain yields null.
                return DataSampleInfo?.PropertyInfo?.HistoryDataSaveInfo.Target ==
                       HistoryDataSaveTarget.HMI
                       ? DataSampleInfo?.PropertyInfo?.HistoryDataSaveInfo.MaxMemory.ToString(CultureInfo.InvariantCulture)
                       : DataSampleInfo?.PropertyInfo?.HistoryDataSaveInfo.MaxLimit.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets the maximum items display name.
        /// </summary>
        /// <value>The maximum items display name.</value>
        public string MaxItemsDisplayName
        {
            get
            {
                // Chooses the label paired with MaxItems by the same HMI test; unlike MaxItems it
                // returns a localized string even with no source loaded.
                return DataSampleInfo?.PropertyInfo?.HistoryDataSaveInfo.Target ==
                       HistoryDataSaveTarget.HMI
                           ? StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartChannelView.MaxItems}")
                           : StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartChannelView.MaxItemsDisplayName}");
            }
        }


        /// <summary>
        /// Gets or sets the index of the selected.
        /// </summary>
        /// <value>The index of the selected.</value>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                // The guard keeps a repeated selection of the same index from publishing a
                // duplicate selection message.
                if(value == _selectedIndex)
                    return;
                _selectedIndex = value;
                this.NotifyOfPropertyChange(() => SelectedIndex);
            }
        }

        /// <summary>
        /// 配置数据
        /// </summary>
        public SamplingChannelConfigureInfo ConfigureInfo
        {
            get { return _configureInfo; }
            set
            {
                // The handler for this notification attaches to the new instance's
                // PropertyChanged.
                if(value == _configureInfo)
                    return;
                _configureInfo = value;
                NotifyOfPropertyChange(() => ConfigureInfo);

            }
        }




        #endregion Public Properties

        #region Public Methods
        private int _selectedLanguageId = 1;

        
        private ReadOnlyContinuousCollection<LanguageItem> _languages;

        /// <summary>
        /// Sets IsUse on every channel and publishes one selection message per channel index with
        /// IsLineMarkDefault set, e.g. three channels give messages for indexes 0, 1 and 2; does
        /// nothing when Model is null or has no channels.
        /// </summary>
        public void CheckAll(bool isChecked)
        {
            if(Model == null)
                return;
            if(Model.Configures != null && Model.Configures.Count > 0)
            {
                for(int i = 0; i < Model.Configures.Count; i++)
                {
                    Model.Configures[i].IsUse = isChecked;
                    // Only here is the EventAggregator null-checked; when it is null the IsUse
                    // values are still set but no message is sent.
                    if(EventAggregator != null)
                        EventAggregator.Publish(new ChannelSelectedIndexChangedMessage
                                                { SelectedIndex = i, DataSourceId = Model.SampleId, IsLineMarkDefault = true });
                }
            }
        }

        #endregion Public Methods

        #region Private Methods

        private void DataSourceInfoViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == nameof(SelectedIndex))
            {
                var selectedIndex = SelectedIndex;
                // -1, the initial value, and any other negative index mean nothing is selected and
                // are not published.
                if(selectedIndex < 0)
                    return;
                EventAggregator.Publish(new ChannelSelectedIndexChangedMessage
                                        {
                    SelectedIndex = selectedIndex, DataSourceId = Model.SampleId
                });

            }
            else if(e.PropertyName == nameof(ConfigureInfo))
            {
                // Each new ConfigureInfo gets the use-change handler attached here; OnDeactivate
                // detaches it only from the instance current at close.
                if(ConfigureInfo != null)
                    ConfigureInfo.PropertyChanged += ConfigureInfo_PropertyChanged;
            }
            else if(e.PropertyName == nameof(Id) && Id != null && Id != Guid.Empty)
            {
                // Null and Guid.Empty ids are filtered out above; an id not found in the project
                // leaves DataSampleInfo null, which turns most derived strings to null.
                DataSampleInfo = FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos
                                                 .FirstOrDefault(p => p.Id == Id);
                UpdateChannelInfo();
                // Before initialization only the lookup and notifications happen; channels are
                // marked used only once the view model is initialized.
                if (IsInitialized)
                {
                    CheckAll(true);
                }
            }
        }

        private void ConfigureInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            if(e.PropertyName == nameof(SamplingChannelConfigureInfo.IsUse))
            {
                // Sends the ids of all channels now in use, recomputed from the whole Configures
                // list rather than only the channel that changed.
                EventAggregator.Publish(new ChannelIsUseChangedMessage
                {
                    IsUseCollection = Model?.Configures.Where(p => p.IsUse).Select(p => p.Id).ToList(),
                    DataSourceId = Model?.SampleId
                });

                // Then re-sends the current selection, unless nothing is selected.
                var selectedIndex = SelectedIndex;
                if(selectedIndex < 0)
                    return;
                EventAggregator.Publish(new ChannelSelectedIndexChangedMessage
                                        {
                    SelectedIndex = selectedIndex, DataSourceId = Model.SampleId
                });
            }
        }

        protected override void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            
            // A new SampleId reloads the source like an Id change, but marks all channels used
            // without checking initialization.
            if(e.PropertyName == nameof(SamplingChannelInfo.SampleId))
            {
                DataSampleInfo = FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos
                                                 .FirstOrDefault(p => p.Id == Model?.SampleId);
                UpdateChannelInfo();
                CheckAll(true);
            }
            else if(e.PropertyName == nameof(SamplingChannelInfo.UseHiddenReg))
            {
                UpdateHiddenReg();
            }
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // Validates the IsUse rule of each channel once the view is loaded.
            CheckChannelRule();
        }

        public void CheckChannelRule()
        {
            if(Model?.Configures != null)
            {
                foreach(var configureInfo in Model.Configures)
                {
                    configureInfo?.CheckRule(SamplingChannelConfigureInfo.IsUseProperty);
                }
            }
        }

        private void UpdateHiddenReg()
        {
            if(Model != null && Model.UseHiddenReg)
            {
                // Each call resolves a new editor and binds it to the model's hidden address, so
                // turning UseHiddenReg on twice yields two distinct instances.
                HideAddressView = _resolver.Resolve<SmartAddressViewModel>();
                HideAddressView.Model = Model.ChannelHiddenAddress;
                ActivateItem(HideAddressView);
            }
            else
            {
                // With no model or the hidden register off, null is passed to ActivateItem while
                // HideAddressView keeps its previous value.
                ActivateItem(null);
            }
        }

        private void UpdateChannelInfo()
        {
            // The derived strings have no backing fields and read DataSampleInfo on each get, so
            // their notifications must be raised by hand after DataSampleInfo changes.
            NotifyOfPropertyChange(() => TriggerType);
            NotifyOfPropertyChange(() => DataSamplesCount);
            NotifyOfPropertyChange(() => PauseAddress);
            NotifyOfPropertyChange(() => ClearAddress);
            NotifyOfPropertyChange(() => HistoryData);
            NotifyOfPropertyChange(() => MaxItems);
            NotifyOfPropertyChange(() => MaxItemsDisplayName);
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            // Handlers are removed only on close; a deactivation without close leaves them
            // attached.
            if(close)
            {
                if(ConfigureInfo != null)
                    ConfigureInfo.PropertyChanged -= ConfigureInfo_PropertyChanged;
                PropertyChanged -= DataSourceInfoViewModel_PropertyChanged;
            }
        }

        #endregion Private Methods

        #region ILocator接口
        /// <summary>
        /// 定位服务将导航地址包装为<seealso cref="LocatingContext" />标识为地址链，或者具体的链条。<br />
        /// 每个对象根据当前所持有的LocatingContext内部的<seealso cref="LocationFrame" />实例来识别当前对象的标识。<br />
        /// 通常地，每个对象会内置自己标识符的静态实例，用于识别以及创建后续的跳转地址给ILocator时使用
        /// </summary>
        /// <param name="locatingContext">定位上下文，所有的标识都寄寓于此。</param>
        /// <param name="token">可用于取消的异步定位返回Task对象</param>
        /// <param name="errorCallback">回调方法，回调内传入了Task的异步错误信息</param>
        /// <returns>异步Task包装器，用于跳转到具体的控件上。或者包装对控件实际属性值的修改。</returns>
        public System.Threading.Tasks.Task Locate(LocatingContext locatingContext, CancellationToken token, Action<AsyncError> errorCallback)
        {
            // Handles only a request whose next frame is the hidden-address identity; any other
            // request completes at once without navigating.
            if(locatingContext.Peek< IdentityLocationFrame>()== TrendChartLocationTable.ChannelHiddenAddress)
            {
                // The frame is dequeued before delegating, so the address editor sees only the
                // frames that follow it.
                locatingContext.Dequeue<IdentityLocationFrame>();
                // Unlike UpdateHiddenReg this does not check UseHiddenReg and tolerates a null
                // Model, creating and activating the editor regardless.
                HideAddressView = _resolver.Resolve<SmartAddressViewModel>();
                HideAddressView.Model = Model?.ChannelHiddenAddress;
                ActivateItem(HideAddressView);
                return HideAddressView.Locate(locatingContext,token, errorCallback);
            }

            return TaskExtensions.FromResult();
        }
    #endregion

    /// <summary>
    /// Writes the edited text into the curve-name entry of the current display language; First
    /// throws if no entry exists, and the SelectedLanguageId setter adds one to every channel for a
    /// language chosen through it.
    /// </summary>
    public void OnTextChangedCurveName(string text, SamplingChannelConfigureInfo recipeItem)
        {
            //#102399 曲线名字本地化Bug

            recipeItem.CurveName.First(t => t.LanguageId == Model.DisplayLanguage).Text = text;
                            //为模拟Bind 刷新数据通道的信息
                            var useLabel = Model.UseLabel;
                // Flipping and restoring UseLabel, e.g. true to false to true, ends with the same
                // value while passing twice through the model's setter.
                Model.UseLabel = !Model.UseLabel;
                Model.UseLabel = useLabel;
            
            
        }

        /// <summary>
        /// Same as OnTextChangedCurveName, but for the unit entry of the display language.
        /// </summary>
        public void OnTextChangedUnit(string text, SamplingChannelConfigureInfo recipeItem)
        {
            //#102399 曲线名字本地化Bug

            recipeItem.Unit.First(t => t.LanguageId == Model.DisplayLanguage).Text = text;
            //为模拟Bind 刷新数据通道的信息
            var useLabel = Model.UseLabel;
            Model.UseLabel = !Model.UseLabel;
            Model.UseLabel = useLabel;
        }

        /// <summary>
        /// Set in OnInitialize from the language configuration service; the private setter keeps
        /// views from replacing it.
        /// </summary>
        public ReadOnlyContinuousCollection<LanguageItem> Languages
        {
            get { return _languages; }
            private set
            {
                if(value == _languages)
                    return;
                _languages = value;
                this.NotifyOfPropertyChange(() => Languages);
            }
        }

        public int SelectedLanguageId
        {
            get { return _selectedLanguageId; }
            set
            {
                if(value == _selectedLanguageId)
                    return;
                _selectedLanguageId = value;
                NotifyOfPropertyChange(() => SelectedLanguageId);
                var selectedLanguage = _selectedLanguageId;

                // Model.Configures is enumerated without a null check, so Model and its channels
                // must exist before this property takes a new value.
                foreach(var configureInfo in Model.Configures)
                {
                    if(configureInfo.CurveName.All(t => t.LanguageId != selectedLanguage))
                    {

                        // A missing language gets a new entry loaded from a DTO that holds only
                        // its LanguageId.
                        configureInfo.CurveName.Add(Torvoto.Infrastructure.IoC.Resolve<LocalizedLanguageInfo>().Load(new LocalizedLanguageData(new LocalizedLanguageDto() { LanguageId = selectedLanguage })));

                    }
                }

                // Units get the same treatment in a second pass over the channels.
                foreach(var configureInfo in Model.Configures)
                {
                    if(configureInfo.Unit.All(t => t.LanguageId != selectedLanguage))
                    {

                        configureInfo.Unit.Add(Torvoto.Infrastructure.IoC.Resolve<LocalizedLanguageInfo>().Load(new LocalizedLanguageData(new LocalizedLanguageDto() { LanguageId = selectedLanguage })));

                    }
                }

                // DisplayLanguage is updated last, after every channel has entries for it, so the
                // text-change handlers can find their entry.
                Model.DisplayLanguage = selectedLanguage;

            }
        }

        

        public void OpenConfig()
        {
            // Depends on OnInitialize having copied the service from the model; before that the
            // property is null.
            LanguageConfigurationService.OpenConfiguration();
        }
}
}

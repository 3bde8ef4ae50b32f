/*
 * Holds one sampling channel's settings as a CSLA business object: the chosen data sample, the
 * display language, label use, an optional hidden register address and a list of per-channel
 * configure entries. Load copies a data record into these properties with rule checks bypassed,
 * and business rules then react to later edits. Changing SampleId rebuilds the configure list to
 * match the chosen sample's channels, and keeps the list of the previous sample in a per-object
 * cache so that switching back restores it. Turning UseHiddenReg on or off creates or clears the
 * hidden address. When the sample, the flag, a child's use flag or an address changes, the hidden
 * address's occupied word count is recomputed from the number of channels in use. Load must run
 * first, because the rules and the word update use the services it stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using Csla.Core;
using Csla.Rules;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using Torvoto.Services;
using Torvoto.Infrastructure;
using FenviDor.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Models.Configurations;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Components.Parts.SamplingChannel
{
    //采样通道基类
    public class SamplingChannelInfo : DataModelBase<SamplingChannelInfo, SamplingChannelData>, ISamplingChannel
    {
        //构造函数
        public SamplingChannelInfo([NotNull]IDependencyResolver resolver)
        {
            // The resolver is kept for later use: Load and both rules create child address and
            // configure objects through it.
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        #region 属性
        /// <summary>
        /// These services are set only by Load and stay null until then; the rules pass
        /// DeviceService and AddressLabelService on to every child they load.
        /// </summary>
        public IDeviceService DeviceService { get; private set; }
        public IAddressLabelService AddressLabelService { get; private set; }
        public IEventAggregator EventAggregator { get; private set; }
        public IDataSampleService DataSampleService { get; private set; }

        public Guid? SampleId
        {
            get => GetProperty(SampleIdProperty);
            set
            {
                // The old value is recorded before SetProperty, because SampleIdRule runs after
                // the change and files the outgoing Configures under this id. A null old value
                // becomes Guid.Empty, so a list edited with no source chosen is cached under that
                // key.
                _preSampleId = SampleId ?? Guid.Empty;
                SetProperty(SampleIdProperty, value);
            }
        }

        public int DisplayLanguage
        {
            get => GetProperty(DisplayLanguageProperty);
            set => SetProperty(DisplayLanguageProperty, value);
        }

        public bool UseLabel
        {
            get => GetProperty(UseLabelProperty);
            set => SetProperty(UseLabelProperty, value);
        }

        public bool UseHiddenReg
        {
            get => GetProperty(UseHiddenRegProperty);
            set => SetProperty(UseHiddenRegProperty, value);
        }

        public NewAddressInfo ChannelHiddenAddress
        {
            get => GetProperty(ChannelHiddenAddressProperty);
            set => SetProperty(ChannelHiddenAddressProperty, value);
        }

        /// <summary>
        /// The interface exposes the address as INewAddress; the public property keeps the concrete
        /// type that rules and OnChildChanged compare against.
        /// </summary>
        INewAddress ISamplingChannel.ChannelHiddenAddress => ChannelHiddenAddress;

        public SamplingChannelConfigureInfoList Configures
        {
            get => GetProperty(ConfiguresProperty);
            set => SetProperty(ConfiguresProperty, value);
        }

        IEnumerable<ISamplingChannelConfigure> ISamplingChannel.Configures => Configures;

        public ILanguageConfigurationService LanguageConfigurationService { get; private set; }

        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// Cache of configure lists keyed by sample id. It holds the same list instances that were
        /// in Configures, so the in-place Add and Remove calls in SampleIdRule change both the
        /// cached list and the one assigned back to Configures.
        /// </summary>
        private readonly Dictionary<Guid, SamplingChannelConfigureInfoList> _preSettingDir = new Dictionary<Guid, SamplingChannelConfigureInfoList>();
        private Guid _preSampleId;

        #endregion

        public static readonly PropertyInfo<Guid?> SampleIdProperty = RegisterProperty<Guid?>(c => c.SampleId);
        public static readonly PropertyInfo<int> DisplayLanguageProperty = RegisterProperty<int>(c => c.DisplayLanguage);
        public static readonly PropertyInfo<bool> UseLabelProperty = RegisterProperty<bool>(c => c.UseLabel);
        public static readonly PropertyInfo<bool> UseHiddenRegProperty = RegisterProperty<bool>(c => c.UseHiddenReg);
        /// <summary>
        /// Registering these two as Child relationships makes CSLA treat them as child objects, so
        /// their edits arrive through OnChildChanged.
        /// </summary>
        public static readonly PropertyInfo<NewAddressInfo> ChannelHiddenAddressProperty = RegisterProperty<NewAddressInfo>(c => c.ChannelHiddenAddress, RelationshipTypes.Child); 
        public static readonly PropertyInfo<SamplingChannelConfigureInfoList> ConfiguresProperty = RegisterProperty<SamplingChannelConfigureInfoList>(c => c.Configures, RelationshipTypes.Child); 

        #region 验证规则

        /// <summary>
        /// Rebuilds Configures whenever SampleId changes. It runs only for a direct change of
        /// SampleId: it is not run as an affected property or in the object-wide rule check.
        /// Listing ConfiguresProperty as affected lets the rule write that property through
        /// AddOutValueAndSyncData.
        /// </summary>
        private class SampleIdRule : PropertyRule
        {
            public SampleIdRule() : base(SampleIdProperty)
            {
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;
                AffectedProperties.Add(ConfiguresProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (SamplingChannelInfo)context.Target;
                // No source chosen: the current list is cached under the previous id, Configures
                // is cleared, and the rule reports that at least one data source must be selected.
                if (target.SampleId == null || target.SampleId == Guid.Empty)
                {
                    if (target._preSettingDir.ContainsKey(target._preSampleId))
                    {
                        target._preSettingDir[target._preSampleId] = target.Configures;
                    }
                    else
                    {
                        target._preSettingDir.Add(target._preSampleId, target.Configures);
                    }
                    target.AddOutValueAndSyncData(context, ConfiguresProperty, null); // 如果选空数据源, 清空.
                    context.AddErrorResult(TrendChartChannelChecker.AtLeastOneDataSourceSelected());
                }
                else
                {
                    // An unknown id is reset to null and an error is reported. The early return
                    // skips caching, so Configures keeps its current list.
                    if (!target.DataSampleService.Exists(target.SampleId.Value))
                    {
                        target.AddOutValueAndSyncData(context, SampleIdProperty, null); // 如果空数据源，则取消选择
                        context.AddErrorResult(TrendChartChannelChecker.DataSourceNotExist());
                        return;
                    }

                    // Switching to a valid source: the outgoing list is first stored under the
                    // previous id, overwriting any older entry for that id.
                    if (target._preSettingDir.ContainsKey(target._preSampleId))
                    {
                        target._preSettingDir[target._preSampleId] = target.Configures;
                    }
                    else
                    {
                        target._preSettingDir.Add(target._preSampleId, target.Configures);
                    }

                    var sample = target.DataSampleService.GetDataSampleInfoByDataSampleId(target.SampleId.Value);
                    // A list cached for the new id is reused rather than rebuilt, so earlier IsUse
                    // choices for that sample come back. It is reconciled against the sample's
                    // channels only when the counts differ.
                    if (target._preSettingDir.ContainsKey(target.SampleId.Value))
                    {
                        if (sample.PropertyInfo.UseSerialAddress)
                        {
                            // Serial addressing keys entries by the sample's ChannelId values.
                            // Missing ids are added with IsUse false, then entries whose id the
                            // sample no longer has are removed.
                            if (target._preSettingDir[target.SampleId.Value].Count != sample.ChannelConfigInfo.ChannelInfos.Count())
                            {
                                var configs = target._preSettingDir[target.SampleId.Value];
                                foreach (var dataSampleChannelModel in sample.ChannelConfigInfo.ChannelInfos)
                                {
                                    if (!configs.Any(p => p.Id == dataSampleChannelModel.ChannelId))
                                    {
                                        configs.Add(target._resolver.Resolve<SamplingChannelConfigureInfo>().Load(
                                            new SamplingChannelConfigureData(
                                                new SamplingChannelConfigureDto()
                                                {
                                                    Id = dataSampleChannelModel.ChannelId,
                                                    IsUse = false
                                                }), target.DeviceService, target.AddressLabelService));
                                    }
                                }
                                // The ids are copied into a new List first, so that removing from
                                // configs does not change the sequence being enumerated.
                                foreach (var id in new List<int>(configs.Where(t => sample.ChannelConfigInfo.ChannelInfos.All(p => p.ChannelId != t.Id)).Select(t=>t.Id)))
                                {
                                    configs.Remove(configs.First(t => t.Id == id));
                                }
                            }
                            target.AddOutValueAndSyncData(context, ConfiguresProperty,
                                target._preSettingDir[target.SampleId.Value]);
                        }
                        else
                        {
                            // Without serial addressing, channels are numbered 1..N by position.
                            // Example: a cached list with ids 1,2,3 and a sample of 5 channels
                            // gains unused entries 4 and 5; against a sample of 2 channels, entry
                            // 3 is removed.
                            if (target._preSettingDir[target.SampleId.Value].Count != sample.NonSerialInfo.ChannelInfos.Count())
                            {
                                var configs = target._preSettingDir[target.SampleId.Value];
                                for (int i = 1; i <= sample.NonSerialInfo.ChannelInfos.Count(); i++)
                                {
                                    if (!configs.Any(t => t.Id == i))
                                    {
                                        configs.Add(target._resolver.Resolve<SamplingChannelConfigureInfo>().Load(
                                            new SamplingChannelConfigureData(
                                                new SamplingChannelConfigureDto()
                                                {
                                                    Id = i,
                                                    IsUse = false
                                                }), target.DeviceService, target.AddressLabelService));
                                    }
                                }

                                foreach (var id in new List<int>(configs.Where(t => t.Id > sample.NonSerialInfo.ChannelInfos.Count()).Select(t => t.Id)))
                                {
                                    configs.Remove(configs.First(t => t.Id == id));
                                }
                            }
                            target.AddOutValueAndSyncData(context, ConfiguresProperty, target._preSettingDir[target.SampleId.Value]);
                        }
                    }
                    else
                    {
                        // An id that has never been seen gets a fresh default list, with every
                        // entry unused.
                        var configures = InitDefaultConfigures(target, sample);
                        target.AddOutValueAndSyncData(context, ConfiguresProperty, configures);
                    }
                }
            }

            /// <summary>
            /// Builds an empty list and fills it from the sample. With serial addressing it adds
            /// one entry per ChannelId, and the All check skips a repeated id. Otherwise it adds
            /// ids 1 through the channel count. Every entry starts with IsUse false.
            /// </summary>
            private SamplingChannelConfigureInfoList InitDefaultConfigures(SamplingChannelInfo info, IDataSampleModel sample)
            {
                var result = info._resolver.Resolve<SamplingChannelConfigureInfoList>().Load(
                    new SamplingChannelConfigureDataList(), info.DeviceService, info.AddressLabelService);
                if (sample.PropertyInfo.UseSerialAddress)
                {
                    foreach (var dataSampleChannelModel in sample.ChannelConfigInfo.ChannelInfos)
                    {
                        if (result.All(t => t.Id != dataSampleChannelModel.ChannelId))
                        {
                            result.Add(info._resolver.Resolve<SamplingChannelConfigureInfo>().Load(
                                new SamplingChannelConfigureData(
                                    new SamplingChannelConfigureDto()
                                    {
                                        Id = dataSampleChannelModel.ChannelId,
                                        IsUse = false
                                    }), info.DeviceService, info.AddressLabelService));
                        }
                    }
                }
                else
                {
                    var channelNonSerialItemModels =
                        sample.NonSerialInfo.ChannelInfos.ToList();
                    for (var i = 1; i <= channelNonSerialItemModels.Count; i++)
                    {
                        if (result.All(t => t.Id != i))
                        {
                            result.Add(info._resolver.Resolve<SamplingChannelConfigureInfo>().Load(
                                new SamplingChannelConfigureData(
                                    new SamplingChannelConfigureDto()
                                    {
                                        Id = i,
                                        IsUse = false
                                    }), info.DeviceService, info.AddressLabelService));
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Keeps ChannelHiddenAddress in step with UseHiddenReg, again only on a direct change of
        /// that flag.
        /// </summary>
        private class UseHiddenRegRule : PropertyRule
        {
            public UseHiddenRegRule() : base(UseHiddenRegProperty)
            {
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;
                AffectedProperties.Add(ChannelHiddenAddressProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (SamplingChannelInfo)context.Target;
                if (!target.UseHiddenReg)
                {
                    // Turning the flag off discards the address, so an address edited earlier is
                    // not kept.
                    target.AddOutValueAndSyncData(context, ChannelHiddenAddressProperty, null);
                    return;
                }

                // Turning the flag on keeps an existing address. If there is none, such as after
                // the flag was turned off, it creates a new signed Int16 word address.
                target.AddOutValueAndSyncData(context, ChannelHiddenAddressProperty,
                    target.ChannelHiddenAddress ?? target._resolver.Resolve<NewAddressInfo>().Load(AddressData.CreateWord(target.DeviceService, DataType.Int16, true), target.DeviceService, target.AddressLabelService, DataTypeCase.SignedInt));
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Binds the object to a data record and the services, and must be called before any edit.
        /// languageService alone may be null. Inside BypassPropertyChecks the rules do not run, so
        /// the stored Configures list is used as it is rather than rebuilt from the sample.
        /// </summary>
        [NotNull]
        public SamplingChannelInfo Load([NotNull]SamplingChannelData data, [NotNull]IDeviceService deviceService, [NotNull]IAddressLabelService addressLabelService,
            [NotNull]IDataSampleService dataSampleService, [NotNull] IEventAggregator eventAggregator,
            ILanguageConfigurationService languageService)
        {
            if (deviceService == null)
            {
                throw new ArgumentNullException(nameof(deviceService));
            }
            if (addressLabelService == null)
            {
                throw new ArgumentNullException(nameof(addressLabelService));
            }
            if (dataSampleService == null)
            {
                throw new ArgumentNullException(nameof(dataSampleService));
            }
            Data = data ?? throw new ArgumentNullException(nameof(data));
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));
            DataSampleService = dataSampleService ?? throw new ArgumentNullException(nameof(dataSampleService));
            EventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            LanguageConfigurationService = languageService;
            using (BypassPropertyChecks)
            {
                SampleId = data.SampleId;
                DisplayLanguage = data.DisplayLanguage;
                UseLabel = data.UseLabel;
                // The hidden register and the stored configures are read only when the record
                // names a sample. Otherwise Configures is an empty list and UseHiddenReg keeps its
                // default.
                if (data.SampleId != null && data.SampleId != Guid.Empty)
                {
                    UseHiddenReg = data.UseHiddenReg;
                    if (data.UseHiddenReg)
                    {
                        // The address is created only when the record has the flag on, so
                        // ChannelHiddenAddress stays null for records without it.
                        ChannelHiddenAddress = _resolver.Resolve<NewAddressInfo>().Load(data.ChannelHiddenAddress, deviceService, addressLabelService, DataTypeCase.SignedInt);
                    }
                    Configures = _resolver.Resolve<SamplingChannelConfigureInfoList>().Load(data.Configures, deviceService, addressLabelService);
                }
                else
                {
                    Configures = _resolver.Resolve<SamplingChannelConfigureInfoList>().Load(
                        new SamplingChannelConfigureDataList(), deviceService, addressLabelService);
                }
            }
            return this;
        }

        /// <summary>
        /// 检查规则
        /// </summary>
        /// <param name="property"></param>
        public void CheckRule(IPropertyInfo property)
        {
            BusinessRules.CheckRules(property);
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            // The base call runs the property's rules first, so a Configures list replaced by
            // SampleIdRule is already in place when the word count is recomputed below.
            base.PropertyHasChanged(property);
            if (property == SampleIdProperty || property == UseHiddenRegProperty)
            {
                if (UseHiddenReg)
                {
                    UpdateChannelHiddenAddressOccupiedWords();
                }
            }
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            // Recomputes on any change inside the hidden address, on an IsUse change of a
            // configure entry, and on a device or register id change reported by a child.
            if (e.ChildObject == ChannelHiddenAddress ||
                (e.ChildObject is SamplingChannelConfigureInfo && e.PropertyChangedArgs?.PropertyName == SamplingChannelConfigureInfo.IsUseProperty.Name || e.PropertyChangedArgs?.PropertyName == AddressRawInfo.DeviceIdProperty.Name || e.PropertyChangedArgs?.PropertyName == AddressRawInfo.RegisterIdProperty.Name))
            {
                if (UseHiddenReg)
                {
                    UpdateChannelHiddenAddressOccupiedWords();
                }
            }
        }

        /// <summary>
        /// Sets how many 16-channel words the hidden address occupies, from the count of configure
        /// entries in use.
        /// </summary>
        public void UpdateChannelHiddenAddressOccupiedWords()
        {
            // Nothing is written without a current project, a chosen source, channel settings
            // and the hidden register turned on.
            if (HmiServices.ProjectService.CurrentProject == null || (!SampleId.HasValue || !UseHiddenReg) || Configures == null)
            {
                return;
            }
            var sum = Configures.Count(t => t.IsUse);
            // The count is divided by 16 and rounded up: 0 used gives 0, 16 gives 1 and 17 gives
            // 2.
            ChannelHiddenAddress.OccupiedWord = sum % 16 == 0 ? sum / 16 : sum / 16 + 1;
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new SampleIdRule());
            // The Dependency rule makes a change of UseHiddenReg also run the rules attached to
            // ChannelHiddenAddress.
            BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(UseHiddenRegProperty, ChannelHiddenAddressProperty));
            BusinessRules.AddRule(new UseHiddenRegRule());
        }
        #endregion
    }
}

/*
 * Models one configured channel of a sampling channel as a CSLA business object loaded from its
 * data object. It holds a 1-based Id, a use flag, a channel setting and localized curve name and
 * unit texts. Load copies values without running rules and loads the channel setting only for used
 * channels, typed by looking the channel up in the current project's data sample. Changing the use
 * flag runs a rule that drops or restores the setting and rejects string-typed channels. A change
 * hook resizes the parent's hidden register to fit the number of used channels.
 */
using Csla;
using Csla.Core;
using Csla.Rules;

namespace FenviDor.Hmi.Components.Parts.SamplingChannel
{
    using System;
    using System.Linq;
    using Torvoto.Annotations;
    using Common.LocalizedLanguage;
    using Device;
    using Torvoto.Infrastructure;
    using FenviDor.Hmi.AddressLabel;
    using FenviDor.Hmi.Configurations.DataSample;
    using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
    using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartScale;
    using FenviDor.Hmi.Services;
    using FenviDor.Model;
    using Rules;

    public class SamplingChannelConfigureInfo : DataModelBase<SamplingChannelConfigureInfo, SamplingChannelConfigureData>,
        ISamplingChannelConfigure
    {
        public static readonly PropertyInfo<int> IdProperty = RegisterProperty<int>(c => c.Id);

        public static readonly PropertyInfo<bool> IsUseProperty = RegisterProperty<bool>(c => c.IsUse);

        public static readonly PropertyInfo<SamplingChannelSettingInfo> ChannelSettingProperty =
            RegisterProperty<SamplingChannelSettingInfo>(c => c.ChannelSetting, RelationshipTypes.LazyChild);

        public static readonly PropertyInfo<LocalizedLanguageInfoList> CurveNameProperty =
            RegisterProperty<LocalizedLanguageInfoList>(c => c.CurveName, RelationshipTypes.LazyChild);

        public static readonly PropertyInfo<LocalizedLanguageInfoList> UnitProperty = RegisterProperty<LocalizedLanguageInfoList>(
            c => c.Unit, RelationshipTypes.LazyChild);

        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// The last setting seen, kept so that a channel switched off and back on can reload it
        /// instead of losing its configuration.
        /// </summary>
        private SamplingChannelSettingInfo _preSetting;

        public SamplingChannelConfigureInfo([NotNull] IDependencyResolver resolver) =>
            this._resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));

        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        public int Id
        {
            get => this.GetProperty(IdProperty);
            set => this.SetProperty(IdProperty, value);
        }

        public bool IsUse
        {
            get => this.GetProperty(IsUseProperty);
            set => this.SetProperty(IsUseProperty, value);
        }

        public SamplingChannelSettingInfo ChannelSetting
        {
            get => this.GetProperty(ChannelSettingProperty);
            set => this.SetProperty(ChannelSettingProperty, value);
        }

        public LocalizedLanguageInfoList CurveName
        {
            get => this.GetProperty(CurveNameProperty);
            set => this.SetProperty(CurveNameProperty, value);
        }

        public LocalizedLanguageInfoList Unit
        {
            get => this.GetProperty(UnitProperty);
            set => this.SetProperty(UnitProperty, value);
        }

        ISamplingChannelSetting ISamplingChannelConfigure.ChannelSetting => this.ChannelSetting;

        [NotNull]
        public SamplingChannelConfigureInfo Load([NotNull] SamplingChannelConfigureData data, [NotNull] IDeviceService deviceService,
            [NotNull] IAddressLabelService addressLabelService)
        {
            if (deviceService == null)
            {
                throw new ArgumentNullException(nameof(deviceService));
            }

            if (addressLabelService == null)
            {
                throw new ArgumentNullException(nameof(addressLabelService));
            }

            this.DeviceService = deviceService;
            this.AddressLabelService = addressLabelService;
            this.Data = data ?? throw new ArgumentNullException(nameof(data));

            using (this.BypassPropertyChecks)
            {
                this.Id = data.Id;
                this.IsUse = data.IsUse;

                if (data.IsUse)
                {
                    // Id is assigned above first because GetDataType indexes the sample's channel
                    // list with it; Data must also be set, since the lookup walks the data's
                    // parents.
                    this.ChannelSetting =
                        this._resolver.Resolve<SamplingChannelSettingInfo>().Load(data.ChannelSetting, deviceService, addressLabelService,
                            this.GetDataType());
                    // Seeds the remembered setting so the first off-then-on toggle restores the
                    // loaded one.
                    this._preSetting = this.ChannelSetting;
                }

                this.CurveName = this._resolver.Resolve<LocalizedLanguageInfoList>().Load(data.CurveName);
                this.Unit = this._resolver.Resolve<LocalizedLanguageInfoList>().Load(data.Unit);
            }

            return this;
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);

            // The path runs from this item to its list, then to the list's parent
            // SamplingChannelInfo. A missing link, a missing project or sample id, a disabled
            // hidden register or an unset raw address stops the update.
            if (Equals(property, IsUseProperty))
            {
                var infoList = this.Parent as SamplingChannelConfigureInfoList;
                var samplingChannelInfo = infoList?.Parent as SamplingChannelInfo;
                if (HmiServices.ProjectService.CurrentProject == null || samplingChannelInfo?.SampleId == null ||
                    !samplingChannelInfo.UseHiddenReg ||
                    samplingChannelInfo.ChannelHiddenAddress?.Raw == null)
                {
                    return;
                }

                var useCount = infoList.Count(t => t.IsUse);

                // Ceiling of useCount / 16: for example, 16 used channels give 1, 17 give 1 + 1 =
                // 2 and 0 give 0.
                samplingChannelInfo.ChannelHiddenAddress.OccupiedWord = useCount % 16 == 0 ? useCount / 16 : useCount / 16 + 1;
            }
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            this.BusinessRules.AddRule(new IsUseRule());
        }

        public void CheckRule(IPropertyInfo property)
        {
            // Runs the rules registered for the given property on demand, outside the normal
            // setter path.
            this.BusinessRules.CheckRules(property);
        }

        private DataType GetDataType()
        {
            // The sample id comes from the data tree (channel data, its list, then
            // SamplingChannelData); an empty or missing id yields DataType.None.
            var id = (this.Data.Parent?.Parent as SamplingChannelData)?.SampleId ?? Guid.Empty;
            if (id == Guid.Empty)
            {
                return DataType.None;
            }
            
            IDataSampleModel model = HmiServices.ProjectService.CurrentProject?.Services.DataSampleService.GetDataSampleInfoByDataSampleId(id);
            if (model is null)
            {
                return DataType.None;
            }
            // The sample keeps separate serial and non-serial channel lists, and its
            // UseSerialAddress switch picks the list that this channel's Id refers to.
            var serialChannelInfo = model.ChannelConfigInfo.ChannelInfos.ToArray();
            var commonChannelInfo = model.NonSerialInfo.ChannelInfos.ToArray();

            // Id is 1-based: with Id 3 and five channels the type is read from element 2, while Id
            // 6 exceeds the length and gives DataType.None.
            return model.PropertyInfo.UseSerialAddress
                ? serialChannelInfo.Length >= this.Id
                    ? serialChannelInfo[this.Id - 1].ChannelType
                    : DataType.None
                : commonChannelInfo.Length >= this.Id
                    ? commonChannelInfo[this.Id - 1].ChannelType
                    : DataType.None;
        }

        private class IsUseRule : PropertyRule
        {
            public IsUseRule() : base(IsUseProperty)
            {
                // Runs only when IsUse itself is set, not as an affected property and not in a
                // full CheckRules pass.
                this.CanRunAsAffectedProperty = false;
                this.CanRunInCheckRules = false;

                this.AffectedProperties.Add(ChannelSettingProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var info = (SamplingChannelConfigureInfo)context.Target;
                if (!info.IsUse)
                {
                    // Remembers the current setting before clearing it; if the setting was already
                    // null, a later switch-on has nothing to restore.
                    info._preSetting = info.ChannelSetting;
                    info.AddOutValueAndSyncData(context, ChannelSettingProperty, null);
                }
                else
                {
                    if (info._preSetting != null)
                    {
                        // The setting is rebuilt from the remembered data rather than reusing the
                        // old instance, so it gets a freshly looked-up data type.
                        info.AddOutValueAndSyncData(context, ChannelSettingProperty,
                            info._resolver.Resolve<SamplingChannelSettingInfo>()
                                .Load(info._preSetting.Data, info.DeviceService,
                                    info.AddressLabelService, info.GetDataType()));
                    }

                    // Unlike GetDataType, this lookup walks the object tree (list, then
                    // SamplingChannelInfo) rather than the data tree.
                    var id = (info.Parent?.Parent as SamplingChannelInfo)?.SampleId ?? Guid.Empty;
                    if (id == Guid.Empty)
                    {
                        return;
                    }

                    var model = HmiServices.ProjectService.CurrentProject?.Services.DataSampleService.GetDataSampleInfoByDataSampleId(id);
                    if (model is null)
                    {
                        return;
                    }
                    var serialChannelInfo = model.ChannelConfigInfo.ChannelInfos.ToArray();
                    var commonChannelInfo = model.NonSerialInfo.ChannelInfos.ToArray();


                    if (model.PropertyInfo.UseSerialAddress)
                    {
                        // Length - 1 >= Id - 1 is the same bound as Length >= Id and keeps the
                        // 1-based index in range before the type is read.
                        if (serialChannelInfo.Length - 1 >= info.Id - 1 && info.IsUse &&
                            serialChannelInfo[info.Id - 1].ChannelType == DataType.String)
                        {
                            // A used channel whose type is string gets an error result from the
                            // scale checker.
                            context.AddErrorResult(TrendChartScaleChecker.ChannelTypeCannotBeString());
                        }
                    }
                    else
                    {
                        if (commonChannelInfo.Length - 1 >= info.Id - 1 && info.IsUse &&
                            commonChannelInfo[info.Id - 1].ChannelType == DataType.String)
                        {
                            context.AddErrorResult(TrendChartScaleChecker.ChannelTypeCannotBeString());
                        }
                    }
                }
            }
        }
    }
}

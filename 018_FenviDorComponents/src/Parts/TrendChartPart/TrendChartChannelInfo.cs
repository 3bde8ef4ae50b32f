/*
 * Holds one trend chart channel's settings as a CSLA child object: the chosen data sample, the
 * selected sequence entry within its per-source channel collection, and an optional hidden word
 * register. Instances come from CreateAsChild or FetchAsChild. FetchAsChild upgrades older DTO
 * versions on load. Save writes everything back and stamps version 3. Child changes are routed
 * through OnChildChanged into PropertyHasChanged, which recomputes the hidden address word count
 * and reruns the related rules. Rules are rechecked when the object becomes referenced or
 * unreferenced, and data-sample address messages update the matching channel's address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartScale;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Models.Rules;
using FenviDor.Reference;

namespace FenviDor.Components.Parts.TrendChartPart
{
    /// <summary>
    /// Exposes the channel model interface and receives DataSampleChannelAddressChangedMessage
    /// through Handle.
    /// </summary>
    [Serializable]
    public class TrendChartChannelInfo : XmlModelBase<TrendChartChannelInfo>,
        ITrendChartChannelModel,
        IHandle<DataSampleChannelAddressChangedMessage>
    {
        #region 属性

        /// <summary>
        /// 数据样本ID
        /// </summary>
        public static readonly PropertyInfo<Guid> DataSourceIdProperty = RegisterProperty<Guid>(c => c.DataSourceId);

        /// <summary>
        /// Guid.Empty means no data sample is chosen, which the DataSourceId rule reports as an
        /// error once the object is referenced.
        /// </summary>
        public Guid DataSourceId
        {
            get { return GetProperty(DataSourceIdProperty); }
            set { SetProperty(DataSourceIdProperty, value); }
        }

        /// <summary>
        /// 数据样本序列号
        /// </summary>
        public static readonly PropertyInfo<int> DataSourceSeqIdProperty = RegisterProperty<int>(c => c.DataSourceSeqId);

        /// <summary>
        /// Matched against TrendChartDataSourceChannelInfo.DataSourceId to pick the active entry of
        /// DataSourceChannelInfoCollection; the selection rule, ShiftChannelAddressWordCount and
        /// Handle all use this lookup.
        /// </summary>
        public int DataSourceSeqId
        {
            get { return GetProperty(DataSourceSeqIdProperty); }
            set { SetProperty(DataSourceSeqIdProperty, value); }
        }

        /// <summary>
        /// 数据源集合
        /// </summary>
        public static readonly PropertyInfo<TrendChartDataSourceChannelInfoCollection> DataSourceChannelInfoCollectionProperty = RegisterProperty<TrendChartDataSourceChannelInfoCollection>(c => c.DataSourceChannelInfoCollection);

        /// <summary>
        /// Child_Fetch assigns this only when the DTO carries a collection, so Save and the lookups
        /// must cope with it being unset.
        /// </summary>
        public TrendChartDataSourceChannelInfoCollection DataSourceChannelInfoCollection
        {
            get { return GetProperty(DataSourceChannelInfoCollectionProperty); }
            set { SetProperty(DataSourceChannelInfoCollectionProperty, value); }
        }

        /// <summary>
        /// 是否使用隐藏寄存器
        /// </summary>
        public static readonly PropertyInfo<bool> UseHiddenRegProperty = RegisterProperty<bool>(c => c.UseHiddenReg);

        /// <summary>
        /// Gates the hidden address: IsPropertyEffective reports it, PropertyHasChanged resizes and
        /// revalidates it, and ShiftChannelAddressWordCount does nothing while this is false.
        /// </summary>
        public bool UseHiddenReg
        {
            get { return GetProperty(UseHiddenRegProperty); }
            set { SetProperty(UseHiddenRegProperty, value); }
        }

        /// <summary>
        /// 隐藏地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ChannelHiddenAddressProperty = RegisterProperty<AddressInfo>(c => c.ChannelHiddenAddress, RelationshipTypes.Child);

        /// <summary>
        /// Registered with a child relationship, so its property changes reach OnChildChanged; the
        /// setter is private and only Child_Create and Child_Fetch assign it.
        /// </summary>
        [NotNull]
        public AddressInfo ChannelHiddenAddress
        {
            get { return GetProperty(ChannelHiddenAddressProperty); }
            private set { SetProperty(ChannelHiddenAddressProperty, value); }
        }

        /// <summary>
        /// 每个通道的数据占用的寄存器的数量
        /// </summary>
        public int EachPipeNum { get; set; }

        #endregion 属性

        #region ITrendChartChannelModel

        /// <summary>
        /// Presents the concrete collection to the model interface as a sequence of
        /// ITrendChartDataSourceChannelModel.
        /// </summary>
        IEnumerable<ITrendChartDataSourceChannelModel> ITrendChartChannelModel.DataSourceChannelInfoCollection
        {
            get { return DataSourceChannelInfoCollection; }
        }

        /// <summary>
        /// Presents the hidden address to the model interface as an IWritableAddress.
        /// </summary>
        IWritableAddress ITrendChartChannelModel.ChannelHiddenAddress
        {
            get { return ChannelHiddenAddress; }
        }

        #endregion ITrendChartChannelModel

        #region 构造函数

        /// <summary>
        /// Builds an empty source collection and a word-type hidden address with its data type
        /// hidden; checks are bypassed so no rules or notifications fire during setup.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                DataSourceChannelInfoCollection = TrendChartDataSourceChannelInfoCollection.CreateAsChild();
                ChannelHiddenAddress = AddressInfo.CreateAsChild();
                ChannelHiddenAddress.AddressType = AddressType.Word;
                ChannelHiddenAddress.DataTypeIsVisible = false;
            }
            base.Child_Create();
        }

        /// <summary>
        /// Private, so instances are obtained through the data portal factory methods.
        /// </summary>
        private TrendChartChannelInfo()
        {
        }

        /// <summary>
        /// The data portal runs Child_Create on the new instance.
        /// </summary>
        public static TrendChartChannelInfo CreateAsChild()
        {
            return DataPortal.CreateChild<TrendChartChannelInfo>();
        }
        #endregion 构造函数

        #region 引用

        /// <summary>
        /// Declares that DataSourceId refers to a data sample and that the hidden address refers to
        /// an address; the hidden address relation is registered together with
        /// UseHiddenRegProperty.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            referenceRelations.Add(new ReferenceRelationInfo(DataSourceIdProperty, ReferenceTypes.DataSample));
            referenceRelations.Add(new ReferenceRelationInfo(ChannelHiddenAddressProperty, UseHiddenRegProperty, ReferenceTypes.Address));
        }

        /// <summary>
        /// The data source rule returns early while unreferenced, so its errors only appear once
        /// this runs after the object enters a project.
        /// </summary>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);

            BusinessRules.CheckRules(DataSourceIdProperty);
            BusinessRules.CheckRules(DataSourceSeqIdProperty);
            BusinessRules.CheckRules(ChannelHiddenAddressProperty);
        }

        /// <summary>
        /// Rerunning here lets the data source rule, which adds nothing while unreferenced, replace
        /// its earlier results.
        /// </summary>
        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();

            BusinessRules.CheckRules(DataSourceIdProperty);
            BusinessRules.CheckRules(DataSourceSeqIdProperty);
            BusinessRules.CheckRules(ChannelHiddenAddressProperty);
        }

        /// <summary>
        /// Runs every rule of this object, not only the three rechecked on reference changes.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            //趋势图数据源
            var dataSourceRule = new Lambda(DataSourceIdProperty, delegate(RuleContext t)
                {
                    // The rule is only meaningful for this type; any other target throws.
                    var info = t.Target as TrendChartChannelInfo;
                    if (info == null)
                        throw new ArgumentNullException("info");
                    // No data source errors are raised for objects not yet referenced in a
                    // project.
                    if (!info.IsReferenced) return;

                    // The existence check is skipped when ProjectContext is null, so an unknown id
                    // passes in that case.
                    if (info.DataSourceId == Guid.Empty)
                        t.AddErrorResult(TrendChartChannelChecker.AtLeastOneDataSourceSelected());
                    else if (info.ProjectContext != null &&
                        !info.ProjectContext.Services.DataSampleService.Exists(info.DataSourceId))
                        t.AddErrorResult(TrendChartChannelChecker.DataSourceNotExist());
                });

            BusinessRules.AddRule(dataSourceRule);

            // Checks the entry selected by DataSourceSeqId: any used string-typed channel gives
            // the string error, otherwise having no used channel gives the at-least-one error.
            // Example: used items [string, int] report the string error; items [unused int] report
            // at-least-one. With no matching entry or an empty collection no error is added.
            var dataSourceSeqRule = new Lambda(DataSourceSeqIdProperty, delegate(RuleContext t)
                {
                    var info = t.Target as TrendChartChannelInfo;

                    //如果趋势图中有数据源，而且至少有一个数据源中的数据采集设置中的“数值类型”设置为“字符串”，抛出异常；
                    if (info?.DataSourceChannelInfoCollection?.Count > 0)
                    {
                        var trendChartDataSourceChannelInfo = info.DataSourceChannelInfoCollection.FirstOrDefault(c => c.DataSourceId == info.DataSourceSeqId);
                        if (trendChartDataSourceChannelInfo != null)
                        {
                            //data type is string
                            if (trendChartDataSourceChannelInfo.ChannelItemInfoCollection.Any(
                                p => p.IsUse && p.DataType.Equals(TrendChartChannelItemChecker.StringDataTypeToString)))
                                t.AddErrorResult(TrendChartScaleChecker.ChannelTypeCannotBeString());
                            //至少选择一个通道
                            else if (!trendChartDataSourceChannelInfo.ChannelItemInfoCollection.Any(
                                p => p.IsUse && !p.DataType.Equals(TrendChartChannelItemChecker.StringDataTypeToString)))
                                t.AddErrorResult(TrendChartChannelChecker.AtLeastOneChannelSelected());
                        }
                    }
                });
            BusinessRules.AddRule(dataSourceSeqRule);

            // Validates the hidden address together with UseHiddenRegProperty; PropertyHasChanged
            // also reruns this rule whenever UseHiddenReg changes.
            var hiddenAddressRule = new CheckAddressValidRule(ChannelHiddenAddressProperty,
                new[] { UseHiddenRegProperty });

            BusinessRules.AddRule(hiddenAddressRule);
        }
        #endregion 引用

        /// <summary>
        /// Maps changes inside child objects onto this object's own properties, so the parent's
        /// rules and word-count logic react to them.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            if (e.ChildObject!=null&&e.PropertyChangedArgs!=null)
            {
                if (e.ChildObject == ChannelHiddenAddress)
                {
                    // An empty property name conventionally means all properties changed, so it is
                    // treated like an abbreviation change.
                    if (e.PropertyChangedArgs.PropertyName==AddressInfo.AbbreviationProperty.Name|| 
                        e.PropertyChangedArgs.PropertyName==String.Empty)
                        PropertyHasChanged(ChannelHiddenAddressProperty);
                }

                // Any change within the source collection is reported against
                // DataSourceIdProperty, which also recomputes the hidden address word count.
                if (e.ChildObject == DataSourceChannelInfoCollection)
                {
                    PropertyHasChanged(DataSourceIdProperty);
                }

                // Toggling IsUse on a channel item is reported against DataSourceSeqIdProperty,
                // the property that carries the channel-selection rule.
                if (e.ChildObject is TrendChartChannelItemInfo&&e.PropertyChangedArgs.PropertyName==TrendChartChannelItemInfo.IsUseProperty.Name)
                {
                    PropertyHasChanged(DataSourceSeqIdProperty);
                }
            }
            base.OnChildChanged(e);
        }

        #region 变更属性

        /// <summary>
        /// Toggling UseHiddenReg first raises a change for the hidden address, which resizes it,
        /// and then revalidates it; the base call comes last for every property.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            if (property==UseHiddenRegProperty)
            {
                PropertyHasChanged(ChannelHiddenAddressProperty);
            }

            if (property == ChannelHiddenAddressProperty)
            {
                ShiftChannelAddressWordCount();
            }

            if (property == DataSourceIdProperty)
            {
                ShiftChannelAddressWordCount();
            }

            if (property == UseHiddenRegProperty)
            {
                BusinessRules.CheckRules(ChannelHiddenAddressProperty);
            }
            base.PropertyHasChanged(property);
        }


        /// <summary>
        /// Sizes the hidden register so it has one bit per channel of the active entry. Example: 20
        /// channels on a word register give 20/16 = 1 with remainder 4, so 2 words; 32 channels on
        /// a wider register give exactly 1; no matching entry gives 0.
        /// </summary>
        private void ShiftChannelAddressWordCount()
        {
            // Nothing is resized while the hidden register is off, the address is empty, or no
            // project is open.
            if (!UseHiddenReg)
                return;
            var hmiProject = HmiServices.ProjectService.CurrentProject;
            if (ChannelHiddenAddress.IsEmpty || hmiProject == null)
                return;


            // A label address is resolved to its underlying address; First throws if no label has
            // the stored id.
            var labelAddress = ChannelHiddenAddress.IsLabelAddress
                ? hmiProject.Services.AddressLabelService.Labels.First(t => t.Id == ChannelHiddenAddress.AddressLabelId)
                    .Address
                : ChannelHiddenAddress;

            // A Word register holds 16 bits and any other width is taken as 32.
            var addressLength = AddressHelper.GetRegister(labelAddress, hmiProject.Services.DeviceService).AddressWidth == AddressWidthType.Word
                ? 16
                : 32;


            var totalChannelNum = DataSourceChannelInfoCollection.FirstOrDefault(t => t.DataSourceId== DataSourceSeqId)?.ChannelItemInfoCollection.Count ?? 0;

            var wordCount = totalChannelNum%addressLength==0 ? totalChannelNum/addressLength : (totalChannelNum/addressLength) + 1;

            ChannelHiddenAddress.SetWordCount(wordCount);
        }

        /// <summary>
        /// The hidden address counts as effective only while UseHiddenReg is set; other properties
        /// defer to the base.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == ChannelHiddenAddressProperty)
                return UseHiddenReg;
            
            return base.IsPropertyEffective(property);
        }

        /// <summary>
        /// DataSourceId属性永远可读
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public override bool CanReadProperty(IPropertyInfo property)
        {
            if (DataSourceIdProperty==property)
            {
                return true;
            }
            return base.CanReadProperty(property);
        }

        #endregion 变更属性

        #region 数据传输

        /// <summary>
        /// 获取集合
        /// </summary>
        /// <param name="trendChartChannelInfoDto">数据传输对象</param>
        /// <returns>数据</returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        public static TrendChartChannelInfo FetchAsChild(TrendChartChannelInfoDto trendChartChannelInfoDto)
        {
            // The data portal calls Child_Fetch with this DTO.
            return DataPortal.FetchChild<TrendChartChannelInfo>(trendChartChannelInfoDto);
        }

        /// <summary>
        /// 获取集合
        /// </summary>
        /// <param name="trendChartChannelInfoDto">数据传输对象</param>
        /// <exception cref="ArgumentNullException">trendChartChannelInfoDto</exception>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(TrendChartChannelInfoDto trendChartChannelInfoDto)
        {
            // A null DTO throws.
            if (trendChartChannelInfoDto == null)
                throw new ArgumentNullException(nameof(trendChartChannelInfoDto));

            // Version 0 DTOs have no hidden register data, so the passed DTO itself is filled with
            // defaults: off and a word address.
            if (trendChartChannelInfoDto.Version < 1)
            {
                trendChartChannelInfoDto.UseHiddenReg = false;
                trendChartChannelInfoDto.ChannelHiddenAddress = AddressInfoDto.GetWordAddress();
            }

            using (BypassPropertyChecks)
            {
                DataSourceId = trendChartChannelInfoDto.DataSourceId;
                DataSourceSeqId = trendChartChannelInfoDto.DataSourceSeqId;
                // When the DTO has no collection, the property is not assigned here; Save skips a
                // null collection.
                if (trendChartChannelInfoDto.DataSourceChannelInfoCollection != null)
                {
                    DataSourceChannelInfoCollection = TrendChartDataSourceChannelInfoCollection.FetchAsChild(
                    trendChartChannelInfoDto.DataSourceChannelInfoCollection);
                }

                UseHiddenReg = trendChartChannelInfoDto.UseHiddenReg;
                // Loaded regardless of UseHiddenReg, so the DTO address must be present, which the
                // version 0 upgrade guarantees.
                ChannelHiddenAddress = AddressInfo.FetchAsChild(trendChartChannelInfoDto.ChannelHiddenAddress);

                // Version 1 data gets its hidden address data type hidden and its word count
                // recomputed, which needs a current project to take effect.
                if (trendChartChannelInfoDto.Version < 2)
                {
                    if (ChannelHiddenAddress != null)
                    {
                        ChannelHiddenAddress.DataTypeIsVisible = false;
                    }
                    ShiftChannelAddressWordCount();
                }
            }

            // Before version 3, EachPipeNum was not stored, so it is read from the data sample's
            // serial or non-serial settings, and defaults to 1 when no project is open or the
            // sample is not found.
            if (trendChartChannelInfoDto.Version < 3)
            {
                if (HmiServices.ProjectService.CurrentProject != null)
                {
                    var currentProject = HmiServices.ProjectService.CurrentProject.Services.DataSampleService;
                    var hmiDataSample = currentProject.GetDataSampleInfoByDataSampleId(DataSourceId);
                    trendChartChannelInfoDto.EachPipeNum = hmiDataSample == null
                        ? 1
                        : hmiDataSample.PropertyInfo.UseSerialAddress
                            ? hmiDataSample.ChannelConfigInfo.EachPipeNum
                            : hmiDataSample.NonSerialInfo.EachPipeNum;
                }
                else
                {
                    trendChartChannelInfoDto.EachPipeNum = 1;
                }
            }

            // Copied from the DTO after any upgrade above wrote into it.
            EachPipeNum = trendChartChannelInfoDto.EachPipeNum;
        }

        /// <summary>
        /// 保存实体
        /// </summary>
        /// <param name="trendChartChannelInfoDto">数据传输对象</param>
        public void Save(TrendChartChannelInfoDto trendChartChannelInfoDto)
        {
            // A null DTO throws.
            if (trendChartChannelInfoDto == null)
                throw new ArgumentNullException(nameof(trendChartChannelInfoDto));

            trendChartChannelInfoDto.DataSourceId = DataSourceId;
            trendChartChannelInfoDto.DataSourceSeqId = DataSourceSeqId;
            // A null collection is skipped; a missing DTO list is created with capacity for the
            // current entries before the collection saves into it.
            if (DataSourceChannelInfoCollection != null)
            {
                if (trendChartChannelInfoDto.DataSourceChannelInfoCollection == null)
                    trendChartChannelInfoDto.DataSourceChannelInfoCollection = new List<TrendChartDataSourceChannelInfoDto>(DataSourceChannelInfoCollection.Count);
                DataSourceChannelInfoCollection.Save(trendChartChannelInfoDto.DataSourceChannelInfoCollection);
            }

            trendChartChannelInfoDto.UseHiddenReg = UseHiddenReg;
            // The hidden address is always written, creating the DTO part on demand.
            if (trendChartChannelInfoDto.ChannelHiddenAddress == null)
                trendChartChannelInfoDto.ChannelHiddenAddress = new AddressInfoDto();
            ChannelHiddenAddress.Save(trendChartChannelInfoDto.ChannelHiddenAddress);
            trendChartChannelInfoDto.EachPipeNum = EachPipeNum;
            // Stamping version 3 makes a later Child_Fetch skip every upgrade branch.
            trendChartChannelInfoDto.Version = 3;
        }
        #endregion 数据传输

        #region IHandler

        /// <summary>
        /// Updates the address of the channel whose Id matches the message, within the active entry
        /// of the matching data sample; messages for other samples or unknown channels are ignored.
        /// </summary>
        public void Handle(DataSampleChannelAddressChangedMessage message)
        {
            if (DataSourceId == message.DataSampleId)
            {
                var dataSourceChannelInfo =
                   DataSourceChannelInfoCollection.FirstOrDefault(
                       t => t.DataSourceId == DataSourceSeqId);
                var channelItemInfo = dataSourceChannelInfo?.ChannelItemInfoCollection.FirstOrDefault(
                    t => t.Id == message.ChannelId);
                if (channelItemInfo != null)
                {
                    channelItemInfo.Address = message.ChannelAddress;
                }
            }
        }
        #endregion
    }
}

/*
 * Holds the settings of a history-data query part as a CSLA editable child object: a search
 * switch, a search mode, four address children, CSV and PDF export children, and three statistic
 * flags. Instances come from CreateAsChild with default children, or from one of two FetchAsChild
 * overloads; the DTO overload first upgrades older stored data in place. Save writes everything
 * back and stamps version 4. Changing EnableSearch, SearchType, IsKeywordEffective or any child
 * reruns the address rules, and those rules require an address only in the cases
 * IsPropertyEffective treats as in use.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.ExportCSV;
using FenviDor.Hmi.Components.Parts.ExportPDF;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Components.Parts.HistoryDataPart.HistoryDataQuery;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Reference;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using FenviDor.Services;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.HistoryDataPart
{
    /// <inheritdoc cref="IHistoryDataQueryModel" />
    /// <summary>
    /// 历史数据查询部件的配置信息。
    /// </summary>
    [Serializable]
    public class HistoryDataQueryInfo : FenviDor.Model.XmlModelBase<HistoryDataQueryInfo>, IHistoryDataQueryModel
    {
        /// <summary>
        /// 是否启用搜索。
        /// </summary>
        public bool EnableSearch
        {
            get { return GetProperty(EnableSearchProperty); }
            set
            {
                SetProperty(EnableSearchProperty, value);
                // Every address rule reads EnableSearch, so all four are rechecked after the new
                // value is stored; running them before SetProperty would test the old value.
                ValidateInfo();
            }
        }

        /// <summary>
        /// 是否启用搜索是的属性。
        /// </summary>
        public static readonly PropertyInfo<bool> EnableSearchProperty =
            RegisterProperty<bool>(c => c.EnableSearch);

        /// <summary>
        /// 搜索类型。
        /// </summary>
        public SearchType SearchType
        {
            get { return GetProperty(SearchTypeProperty); }
            set
            {
                SetProperty(SearchTypeProperty, value);
                // Only the RegisterAddress and SearchChannelAddress rules depend on SearchType, so
                // only those two are rechecked here. The three display labels are refreshed
                // separately in OnPropertyChanged.
                CheckRulesAndNotifyChanged(RegisterAddressProperty);
                CheckRulesAndNotifyChanged(SearchChannelAddressProperty);
            }
        }

        /// <summary>
        /// 历史数据查询类型的属性。
        /// </summary>
        public static readonly PropertyInfo<SearchType> SearchTypeProperty = RegisterProperty<SearchType>(c => c.SearchType);

        /// <summary>
        /// 备用地址。
        /// </summary>
        public AddressInfo RegisterAddress
        {
            get { return GetProperty(RegisterAddressProperty); }
            // The private setter means outside code can edit the returned child but never replace
            // it; only creation and the fetch paths assign it.
            private set { SetProperty(RegisterAddressProperty, value); }
        }

        /// <summary>
        /// 备用地址的属性。
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> RegisterAddressProperty =
            RegisterProperty<AddressInfo>(c => c.RegisterAddress, RelationshipTypes.Child);

        /// <summary>
        /// 搜索查询触发地址。
        /// </summary>
        public AddressInfo SearchTriggerAddress
        {
            get { return GetProperty(SearchTriggerAddressProperty); }
            private set
            {
                SetProperty(SearchTriggerAddressProperty, value);
                // Every assignment through this setter forces the trigger to a bit address,
                // including loading from stored data. The LoadProperty path in the other
                // Child_Fetch skips this.
                SearchTriggerAddress.AddressType = AddressType.Bit;
            }
        }

        /// <summary>
        /// 搜索查询触发地址的属性。
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> SearchTriggerAddressProperty =
            RegisterProperty<AddressInfo>(c => c.SearchTriggerAddress, RelationshipTypes.Child);

        /// <summary>
        /// 搜索起始地址。
        /// </summary>
        public AddressInfo SearchRegisterAddress
        {
            get { return GetProperty(SearchRegisterAddressProperty); }
            private set { SetProperty(SearchRegisterAddressProperty, value); }
        }

        /// <summary>
        /// 搜索起始地址的属性。
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> SearchRegisterAddressProperty =
            RegisterProperty<AddressInfo>(c => c.SearchRegisterAddress, RelationshipTypes.Child);

        /// <summary>
        /// 数据导出部件
        /// </summary>
        public ExportCSVInfo ExportCSVInfo
        {
            get { return GetProperty(ExportCSVInfoProperty); }
            private set { SetProperty(ExportCSVInfoProperty, value); }
        }

        /// <summary>
        /// 数据导出部件的属性。
        /// </summary>
        public static readonly PropertyInfo<ExportCSVInfo> ExportCSVInfoProperty =
            RegisterProperty<ExportCSVInfo>(c => c.ExportCSVInfo, RelationshipTypes.Child);

        /// <summary>
        /// PDF数据导出部件
        /// </summary>
        public ExportPDFInfo ExportPDFInfo
        {
            get { return GetProperty(ExportPDFInfoProperty); }
            private set { SetProperty(ExportPDFInfoProperty, value); }
        }

        /// <summary>
        /// PDF数据导出部件的属性。
        /// </summary>
        public static readonly PropertyInfo<ExportPDFInfo> ExportPDFInfoProperty =
            RegisterProperty<ExportPDFInfo>(c => c.ExportPDFInfo, RelationshipTypes.Child);

        /// <summary>
        /// 搜索地址
        /// </summary>
        public AddressInfo SearchChannelAddress
        {
            get { return GetProperty(SearchChannelAddressProperty); }
            set
            {
                // Unlike the SearchType and EnableSearch setters, this setter adds no rule recheck
                // of its own.
                SetProperty(SearchChannelAddressProperty, value);
            }
        }

        /// <summary>
        /// 搜索地址的属性。
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> SearchChannelAddressProperty =
            RegisterProperty<AddressInfo>(c => c.SearchChannelAddress, RelationshipTypes.Child);

        /// <summary>
        /// 是否含有关键字
        /// </summary>
        public bool IsKeywordEffective
        {
            get { return GetProperty(IsKeywordEffectiveProperty); }
            set
            {
                // The channel-address rule that depends on this flag is rechecked from
                // OnPropertyChanged, not from this setter.
                SetProperty(IsKeywordEffectiveProperty, value);
            }
        }

        /// <summary>
        /// 是否计算最大值
        /// </summary>
        public bool CalculateMax
        {
            get { return GetProperty(CalculateMaxProperty); }
            set
            {
                // No rule or label in this class reads the three statistic flags; Save and the DTO
                // fetch are the only code here that uses them.
                SetProperty(CalculateMaxProperty, value);
            }
        }
        /// <summary>
        ///是否计算最小值 
        /// </summary>
        public bool CalculateMin
        {
            get { return GetProperty(CalculateMinProperty); }
            set
            {
                SetProperty(CalculateMinProperty, value);
            }
        }
        /// <summary>
        ///是否计算平均值 
        /// </summary>
        public bool CalculateAvg
        {
            get { return GetProperty(CalculateAvgProperty); }
            set
            {
                SetProperty(CalculateAvgProperty, value);
            }
        }

        /// <summary>
        /// 是否含有关键字的属性。
        /// </summary>
        public static readonly PropertyInfo<bool> IsKeywordEffectiveProperty = RegisterProperty<bool>(c => c.IsKeywordEffective);

        /// <summary>
        /// 是否计算最大值
        /// </summary>
        public static readonly PropertyInfo<bool> CalculateMaxProperty = RegisterProperty<bool>(c => c.CalculateMax);

        /// <summary>
        /// 是否计算最小值
        /// </summary>
        public static readonly PropertyInfo<bool> CalculateMinProperty = RegisterProperty<bool>(c => c.CalculateMin);

        /// <summary>
        /// 是否计算平均值
        /// </summary>
        public static readonly PropertyInfo<bool> CalculateAvgProperty = RegisterProperty<bool>(c => c.CalculateAvg);

        /// <summary>
        /// 备用地址的首标签。
        /// </summary>
        public string RegisterAddressFirstLabel
        {
            get
            {
                // Each search type picks its own register offsets. The first, second and third
                // labels together describe how the search-register block is laid out for that
                // mode.
                if (this.SearchType == SearchType.自动搜索)
                {
                    // 自动搜索 splits twelve offsets in half: this label shows offsets 0 to 5, and the
                    // second label shows offsets 6 to 11.
                    return SearchRegisterAddress.GetRegAbbreviation(0) + " ~ " + SearchRegisterAddress.GetRegAbbreviation(5) + StringParser.Parse("${res:FenviDor.Components.History.SearchRegisterAddressLabel2}");
                }

                if (this.SearchType == SearchType.Keyword)
                {
                    // For Keyword, offsets 0, 1 and 2 go to the first, second and third labels in
                    // turn, each with its own resource text.
                    return SearchRegisterAddress.GetRegAbbreviation(0) + StringParser.Parse("${res:FenviDor.Components.History.SearchRegisterAddressLabel3}");
                }

                if (this.SearchType == SearchType.所有批次)
                {
                    // For 所有批次, only this first label has text; the second and third labels come
                    // back empty.
                    return SearchRegisterAddress.GetRegAbbreviation(0) + StringParser.Parse("${res:FenviDor.Components.History.SearchRegisterAddressLabel4}");
                }

                if (this.SearchType == SearchType.通道号列表回溯)
                {
                    // For 通道号列表回溯, this label names offset 0, while the second label is resource
                    // text only, with no address.
                    return SearchRegisterAddress.GetRegAbbreviation(0) + StringParser.Parse("${res:HistoryDataQuery_ChannelComments1}");
                }

                // Any other search type, such as 全部扫描, ends up here. With a register description,
                // the label spans twelve address widths; without one, it falls back to the bare
                // start address.
                if (SearchRegisterAddress.RegInfo != null)
                {
                    // Worked example: if GetWordCount returns 2, totalAddress is 24 and address is
                    // 22, so the label reads offset 0 ~ offset 22 with a count of 24.
                    var totalAddress = SearchRegisterAddress.RegInfo.AddressWidth.GetWordCount()*12;
                    var address = (SearchRegisterAddress.RegInfo.AddressWidth.GetWordCount()*11);
                    // A configured WordCount larger than the computed span replaces only the
                    // displayed count. With WordCount 30 in the example above, the count shows 30
                    // while the range end stays at offset 22.
                    if (totalAddress < SearchRegisterAddress.WordCount)
                    {
                        totalAddress = SearchRegisterAddress.WordCount;
                    }
                    string regCount = string.Format(Fs.StringParser.Parse("${res:FenviDor.Components.History.SearchRegisterAddressLabel6}"), totalAddress);
                    return SearchRegisterAddress.GetRegAbbreviation(0) + " ~ " + SearchRegisterAddress.GetRegAbbreviation((uint)address) + regCount;
                }
                return SearchRegisterAddress.GetRegAbbreviation(0);
            }
        }

        /// <summary>
        /// 备用地此二标签
        /// </summary>
        public string RegisterAddressSecondLabel
        {
            get
            {
                if (this.SearchType == SearchType.自动搜索)
                {
                    return SearchRegisterAddress.GetRegAbbreviation(6) + " ~ " + SearchRegisterAddress.GetRegAbbreviation(11) + StringParser.Parse("${res:FenviDor.Components.History.SearchRegisterAddressLabel7}");
                }

                if (this.SearchType == SearchType.Keyword)
                {
                    return SearchRegisterAddress.GetRegAbbreviation(1) + StringParser.Parse("${res:FenviDor.Components.History.SearchRegisterAddressLabel10}");
                }

                if (SearchType == SearchType.通道号列表回溯)
                {
                    return StringParser.Parse("${res:HistoryDataQuery_ChannelComments2}");
                }
                // 全部扫描, 所有批次 and any other type not listed above have no second label.
                return string.Empty;
            }
        }

        /// <summary>
        /// 备用地址的第三标签。
        /// </summary>
        public string RegisterAddressThirdLabel
        {
            get
            {
                if (this.SearchType == SearchType.Keyword)
                {
                    return SearchRegisterAddress.GetRegAbbreviation(2) + StringParser.Parse("${res:FenviDor.Components.History.SearchRegisterAddressLabel12}");
                }

                // Only Keyword uses a third register, so every other type returns an empty string.
                return string.Empty;
            }
        }

        /// <inheritdoc />
        IWritableAddress IHistoryDataQueryModel.RegisterAddress => RegisterAddress;

        /// <inheritdoc />
        IWritableAddress IHistoryDataQueryModel.SearchTriggerAddress => SearchTriggerAddress;

        /// <inheritdoc />
        IWritableAddress IHistoryDataQueryModel.SearchRegisterAddress => SearchRegisterAddress;

        /// <inheritdoc />
        IExportCSVModel IHistoryDataQueryModel.ExportCSVInfo => ExportCSVInfo;
        /// <inheritdoc />
        IWritableAddress IHistoryDataQueryModel.SearchChannelAddress=> SearchChannelAddress;
        /// <inheritdoc />
        IExportPDFModel IHistoryDataQueryModel.ExportPDFInfo => ExportPDFInfo;

        /// <summary>
        /// The private constructor forces creation through the DataPortal factories below, which
        /// route to Child_Create or one of the Child_Fetch overloads.
        /// </summary>
        private HistoryDataQueryInfo()
        {
        }
       
        /// <summary>
        /// 创建本类型作为子类的实例。
        /// </summary>
        public static HistoryDataQueryInfo CreateAsChild()
        {
            // DataPortal.CreateChild runs Child_Create, so every address and export child exists
            // on the returned object.
            return DataPortal.CreateChild<HistoryDataQueryInfo>();
        }
        /// <summary>
        /// 创建本类型的子对象。
        /// </summary>
        protected override void Child_Create()
        {
            // Inside BypassPropertyChecks, SetProperty stores values without CSLA's authorization
            // and rule checks. The custom setter bodies still run, so the SearchTriggerAddress
            // setter still forces a bit address here.
            using (BypassPropertyChecks)
            {
                RegisterAddress = AddressInfo.CreateAsChild();
                // The register address is allowed to hold any numeric data type; both DTO fetch
                // branches apply the same setting.
                RegisterAddress.DataTypeCase = DataTypeCase.任意数值类型;

                SearchTriggerAddress = AddressInfo.CreateAsChild();
                SearchRegisterAddress = AddressInfo.CreateAsChild();
                ExportCSVInfo = ExportCSVInfo.CreateAsChild();
                ExportPDFInfo = ExportPDFInfo.CreateAsChild();
                SearchChannelAddress = AddressInfo.CreateAsChild();
                // A new channel address uses the same bit, byte-referenced, combined-bit shape
                // that version 2 upgrades give stored data.
                this.SearchChannelAddress.AddressType = AddressType.Bit;
                this.SearchChannelAddress.UseByteReference = true;
                this.SearchChannelAddress.IsCombinedBits = true;
            }
            // The base call comes after every child is assigned, so whatever it does sees a
            // complete object.
            base.Child_Create();
        }
        /// <summary>
        /// 配置发生了改变的时候的处理。
        /// </summary>
        /// <param name="e"></param>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            // Children are registered with RelationshipTypes.Child, so an edit inside any address
            // or export part lands here. All four address rules are then rerun, because an emptied
            // abbreviation can turn a rule from passing to failing.
            ValidateInfo();
        }
        /// <summary>
        /// 属性发生改变的时候的处理。
        /// </summary>
        /// <param name="propertyName"></param>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            // The labels are computed properties with no backing field, so a binding only sees new
            // text if change notices are raised for them by name. Those names never match these
            // conditions, so the nested calls do not recurse further.
            if (propertyName == nameof(SearchType) || propertyName == nameof(SearchTriggerAddress))
            {
                OnPropertyChanged(nameof(RegisterAddressFirstLabel));
                OnPropertyChanged(nameof(RegisterAddressSecondLabel));
                OnPropertyChanged(nameof(RegisterAddressThirdLabel));
            }

            if (propertyName == nameof(IsKeywordEffective))
            {
                // Only the channel-address rule reads IsKeywordEffective, so it is the only one
                // rechecked when that flag changes.
                CheckRulesAndNotifyChanged(SearchChannelAddressProperty);
            }
        }
        /// <summary>
        /// 确认配置是否合规。
        /// </summary>
        private void ValidateInfo()
        {
            // All four checks run together because each rule depends on EnableSearch, and some
            // also depend on SearchType and IsKeywordEffective.
            CheckRulesAndNotifyChanged(RegisterAddressProperty);
            CheckRulesAndNotifyChanged(SearchTriggerAddressProperty);
            CheckRulesAndNotifyChanged(SearchRegisterAddressProperty);
            CheckRulesAndNotifyChanged(SearchChannelAddressProperty);
        }
        /// <summary>
        /// 创建本类型作为子类的实例，并加载指定的值。
        /// </summary>
        /// <param name="enableSearch">是否启用搜索。</param>
        /// <param name="searchType">历史数据查询类型。</param>
        /// <param name="registerAddress">备用地址。</param>
        /// <param name="searchTriggerAddress">搜索查询触发地址。</param>
        /// <param name="searchRegisterAddress">搜索起始地址。</param>
        public static HistoryDataQueryInfo FetchAsChild(bool enableSearch, SearchType searchType,
            AddressInfo registerAddress, AddressInfo searchTriggerAddress, AddressInfo searchRegisterAddress)
        {
            // This overload loads only the switch, the type and three addresses. The export parts,
            // the channel address and the three statistic flags are left unset.
            return DataPortal.FetchChild<HistoryDataQueryInfo>(enableSearch, searchType,
                registerAddress, searchTriggerAddress, searchRegisterAddress);
        }
        /// <summary>
        /// 加载子对象。
        /// </summary>
        /// <param name="enableSearch">是否启用搜索。</param>
        /// <param name="searchType">历史数据查询类型。</param>
        /// <param name="registerAddress">备用地址。</param>
        /// <param name="searchTriggerAddress">搜索查询触发地址。</param>
        /// <param name="searchRegisterAddress">搜索起始地址。</param>
        [UsedImplicitly]
        private void Child_Fetch(bool enableSearch, SearchType searchType,
            AddressInfo registerAddress, AddressInfo searchTriggerAddress, AddressInfo searchRegisterAddress)
        {
            // LoadProperty stores values without setter side effects, so ValidateInfo does not run
            // here and the rules stay unchecked until something calls CheckRules.
            LoadProperty(EnableSearchProperty, enableSearch);
            LoadProperty(SearchTypeProperty, searchType);
            LoadProperty(RegisterAddressProperty, registerAddress);
            LoadProperty(SearchTriggerAddressProperty, searchTriggerAddress);
            LoadProperty(SearchRegisterAddressProperty, searchRegisterAddress);
        }
        /// <summary>
        /// 检查有效性。
        /// </summary>
        public void CheckRules()
        {
            // Public wrappers let callers outside the class run every rule, or the rules of one
            // property, on demand.
            this.BusinessRules.CheckRules();
        }
        /// <summary>
        /// 检查有效性。
        /// </summary>
        public void CheckRules(IPropertyInfo property)
        {
            this.BusinessRules.CheckRules(property);
        }
        /// <summary>
        /// 添加业务规则。
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // The base rules are added first, then the address rules are appended after them.
            this.AddConditionAddressValidation();
        }
        /// <summary>
        /// 添加条件输入地址有效性。
        /// </summary>
        private void AddConditionAddressValidation()
        {
            // Each rule below reports an error only when its address object exists but has an
            // empty abbreviation. A null address never produces an error.
            var registerAddressValid = new Lambda(RegisterAddressProperty, t =>
            {
                var target = (HistoryDataQueryInfo) t.Target;
                // The register address is required only while searching with 全部扫描, matching
                // IsPropertyEffective for that property.
                if (target.EnableSearch && target.SearchType == SearchType.全部扫描 &&
                    target.RegisterAddress != null && string.IsNullOrEmpty(target.RegisterAddress.Abbreviation))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Error.AddressIsRequired}"));
                }
            });

            var searchTriggerAddressValid = new Lambda(SearchTriggerAddressProperty, t =>
            {
                var target = (HistoryDataQueryInfo) t.Target;
                // The trigger address is required whenever search is enabled, whatever the search
                // type.
                if (target.EnableSearch && target.SearchTriggerAddress != null &&
                    string.IsNullOrEmpty(target.SearchTriggerAddress.Abbreviation))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Error.AddressIsRequired}"));
                }
            });

            var searchRegisterAddressValid = new Lambda(SearchRegisterAddressProperty, t =>
            {
                var target = (HistoryDataQueryInfo) t.Target;
                // The search-register address is required whenever search is enabled, just like
                // the trigger.
                if (target.EnableSearch && target.SearchRegisterAddress != null &&
                    string.IsNullOrEmpty(target.SearchRegisterAddress.Abbreviation))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Error.AddressIsRequired}"));
                }
            });

            BusinessRules.AddRule(registerAddressValid);
            BusinessRules.AddRule(searchTriggerAddressValid);
            BusinessRules.AddRule(searchRegisterAddressValid);

            // This rule is added after the other three and has three conditions: search enabled,
            // type 通道号列表回溯 or 全部扫描, and IsKeywordEffective set.
            var searchChannelAddressValid = new Lambda(SearchChannelAddressProperty, t =>
            {
                var target = (HistoryDataQueryInfo) t.Target;
                if (target.EnableSearch)
                {
                    if (target.SearchType == SearchType.通道号列表回溯 || target.SearchType == SearchType.全部扫描)
                    {
                        if (target.IsKeywordEffective && target.SearchChannelAddress != null &&
                            string.IsNullOrEmpty(target.SearchChannelAddress.Abbreviation))
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Error.AddressIsRequired}"));
                        }
                    }
                }
            });

            BusinessRules.AddRule(searchChannelAddressValid);
        }
        /// <summary>
        /// 初始化引用关系。
        /// </summary>
        /// <param name="referenceRelations">引用关系。</param>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            // Each relation ties an address to the properties that decide whether it is in use.
            // The same properties drive IsPropertyEffective: the register and channel addresses
            // depend on the switch and the type, while the trigger and search-register addresses
            // depend on the switch alone.
            referenceRelations.Add(
                new ReferenceRelationInfo(
                    HistoryDataQueryInfo.RegisterAddressProperty,
                    new IPropertyInfo[] { HistoryDataQueryInfo.EnableSearchProperty, HistoryDataQueryInfo.SearchTypeProperty },
                    ReferenceTypes.Address));

            referenceRelations.Add(
                new ReferenceRelationInfo(
                    HistoryDataQueryInfo.SearchTriggerAddressProperty,
                    HistoryDataQueryInfo.EnableSearchProperty,
                    ReferenceTypes.Address));

            referenceRelations.Add(
                new ReferenceRelationInfo(
                    HistoryDataQueryInfo.SearchRegisterAddressProperty,
                    HistoryDataQueryInfo.EnableSearchProperty,
                    ReferenceTypes.Address));

            referenceRelations.Add(
              new ReferenceRelationInfo(
                  HistoryDataQueryInfo.SearchChannelAddressProperty,
                  new IPropertyInfo[] { HistoryDataQueryInfo.EnableSearchProperty, HistoryDataQueryInfo.SearchTypeProperty },
                  ReferenceTypes.Address));
        }
        /// <summary>
        /// 判定指定的属性是否有效。
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // These answers mirror the rule conditions, so an address counts as in use exactly
            // when a missing abbreviation would be reported. The channel address is the exception
            // described below.
            if (property == RegisterAddressProperty)
            {
                return EnableSearch && (SearchType == SearchType.全部扫描);
            }

            if (property == SearchTriggerAddressProperty)
            {
                return EnableSearch;
            }

            if (property == SearchRegisterAddressProperty)
            {
                return EnableSearch;
            }

            if (property == SearchChannelAddressProperty)
            {
                // This check omits IsKeywordEffective, unlike the channel rule. With keywords off,
                // the channel address still counts as in use, but an empty one reports no error.
                return EnableSearch && (this.SearchType == SearchType.通道号列表回溯 || this.SearchType == SearchType.全部扫描);
            }
            // Properties other than the four addresses defer to the base implementation.
            return base.IsPropertyEffective(property);
        }
        /// <summary>
        /// 创建本类型作为子类的实例，加载指定的值对象。
        /// </summary>
        public static HistoryDataQueryInfo FetchAsChild(HistoryDataQueryInfoDto historyDataQueryInfoDto)
        {
            // DataPortal.FetchChild routes this call to the DTO overload of Child_Fetch below.
            return DataPortal.FetchChild<HistoryDataQueryInfo>(historyDataQueryInfoDto);
        }
        /// <summary>
        /// 从映射器中创建实例。
        /// </summary>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(HistoryDataQueryInfoDto historyDataQueryInfoDto)
        {
            // The upgrade steps below write into the caller's DTO, so a null argument is rejected
            // before anything is touched.
            if (historyDataQueryInfoDto == null)
            {
                throw new ArgumentNullException("historyDataQueryInfoDto");
            }
            // The version steps are cumulative and run in order. A version 0 DTO passes all four:
            // it gets a word address, then a bit address that replaces it, then cleared statistic
            // flags, then a default PDF part if it has none. A version 2 DTO runs only the last
            // two steps.
            if (historyDataQueryInfoDto.Version < 1)
            {
                historyDataQueryInfoDto.SearchChannelAddress = AddressInfoDto.GetWordAddress();
            }
            if (historyDataQueryInfoDto.Version < 2)
            {
                // Before version 2, any stored channel address is discarded and replaced with the
                // bit, byte-referenced, combined-bit shape used by Child_Create.
                historyDataQueryInfoDto.SearchChannelAddress = AddressInfoDto.GetBitAddress();
                historyDataQueryInfoDto.SearchChannelAddress.UseByteReference = true;
                historyDataQueryInfoDto.SearchChannelAddress.IsCombinedBits = true;
            }
            if (historyDataQueryInfoDto.Version < 3)
            {
                // DTOs older than version 3 have their statistic flags forced off, so all three
                // load as false.
                historyDataQueryInfoDto.CalculateMax = false;
                historyDataQueryInfoDto.CalculateMin = false;
                historyDataQueryInfoDto.CalculateAvg = false;
            }
            if (historyDataQueryInfoDto.Version < 4)
            {
                // An existing PDF part is kept as stored; only a missing one gets the defaults
                // below.
                if (historyDataQueryInfoDto.ExportPDFInfo == null)
                {
                    historyDataQueryInfoDto.ExportPDFInfo = new ExportPDFInfoDto()
                    {
                        TriggerRegisterAddressPDF = AddressInfoDto.GetBitAddress(),
                        RegisterLocationAddressPDF = AddressInfoDto.GetWordAddress(),
                        SubDirectoryPDF = "PDF_EVENT",
                        CustomFileNameAddressPDF = new AddressInfoDto
                        {
                            DataType = DataTypeDto.String,
                            DataTypeIsVisible = false,
                            WordCount = 16
                        },
                        ExportProgressAddressPDF = AddressInfoDto.GetWordAddress(),
                        SubDirectoryAddressPDF = AddressInfoDto.GetWordAddress()
                    };
                    // After this, the custom file name and the subdirectory address both hold 16
                    // words.
                    historyDataQueryInfoDto.ExportPDFInfo.SubDirectoryAddressPDF.WordCount = 16;
                }
            }
            // The EnableSearch and SearchType setter bodies still run inside this block, so their
            // rule rechecks happen before the address children are loaded. The rules' null guards
            // keep those early checks from reporting errors.
            using (this.BypassPropertyChecks)
            {
                EnableSearch = historyDataQueryInfoDto.EnableSearch;
                SearchType = historyDataQueryInfoDto.SearchType.FromDto();

                if (historyDataQueryInfoDto.RegisterAddress != null)
                {
                    RegisterAddress = AddressInfo.FetchAsChild(historyDataQueryInfoDto.RegisterAddress);
                    RegisterAddress.DataTypeCase = DataTypeCase.任意数值类型;
                }
                else
                {
                    // A missing register address is replaced with a blank DTO, which is also
                    // written back into the caller's DTO. This property is therefore never left
                    // unset after a DTO fetch.
                    historyDataQueryInfoDto.RegisterAddress = new AddressInfoDto();
                    RegisterAddress = AddressInfo.FetchAsChild(historyDataQueryInfoDto.RegisterAddress);
                    RegisterAddress.DataTypeCase = DataTypeCase.任意数值类型;
                }

                // Unlike the register address, a null trigger, search-register, export or channel
                // DTO leaves the matching property unassigned; Save later skips unassigned
                // children.
                if (historyDataQueryInfoDto.SearchTriggerAddress != null)
                {
                    // Loading through the setter rather than LoadProperty means the stored trigger
                    // comes back as a bit address, whatever type was saved.
                    SearchTriggerAddress = AddressInfo.FetchAsChild(historyDataQueryInfoDto.SearchTriggerAddress);
                }

                if (historyDataQueryInfoDto.SearchRegisterAddress != null)
                {
                    SearchRegisterAddress = AddressInfo.FetchAsChild(historyDataQueryInfoDto.SearchRegisterAddress);
                }

                if (historyDataQueryInfoDto.ExportCSVInfo != null)
                {
                    ExportCSVInfo = ExportCSVInfo.FetchAsChild(historyDataQueryInfoDto.ExportCSVInfo);
                }

                if (historyDataQueryInfoDto.ExportPDFInfo != null)
                {
                    ExportPDFInfo = ExportPDFInfo.FetchAsChild(historyDataQueryInfoDto.ExportPDFInfo);
                }
                if (historyDataQueryInfoDto.SearchChannelAddress != null)
                {
                    SearchChannelAddress = AddressInfo.FetchAsChild(historyDataQueryInfoDto.SearchChannelAddress);
                }
                
                // The flags are set last; by this point the version 3 step has already cleared
                // them for older data.
                IsKeywordEffective = historyDataQueryInfoDto.IsKeywordEffective;
                CalculateMax = historyDataQueryInfoDto.CalculateMax;
                CalculateMin = historyDataQueryInfoDto.CalculateMin;
                CalculateAvg = historyDataQueryInfoDto.CalculateAvg;
            }
        }
        /// <summary>
        /// 保存值到值对象中。
        /// </summary>
        public void Save(HistoryDataQueryInfoDto historyDataQueryInfoDto)
        {
            if (historyDataQueryInfoDto == null)
            {
                // Save writes into a DTO the caller supplies, so a null DTO is rejected before any
                // field is written.
                throw new ArgumentNullException("historyDataQueryInfoDto");
            }
            historyDataQueryInfoDto.EnableSearch = EnableSearch;
            historyDataQueryInfoDto.SearchType = SearchType.ToDto();

            // Existing child DTOs are reused and filled in place; a new one is created only when
            // the slot is empty. An unassigned child leaves its DTO slot as it was.
            if (RegisterAddress != null)
            {
                if (historyDataQueryInfoDto.RegisterAddress == null)
                {
                    historyDataQueryInfoDto.RegisterAddress = new AddressInfoDto();
                }
                RegisterAddress.Save(historyDataQueryInfoDto.RegisterAddress);
            }

            if (SearchTriggerAddress != null)
            {
                if (historyDataQueryInfoDto.SearchTriggerAddress == null)
                {
                    historyDataQueryInfoDto.SearchTriggerAddress = new AddressInfoDto();
                }
                SearchTriggerAddress.Save(historyDataQueryInfoDto.SearchTriggerAddress);
            }

            if (SearchRegisterAddress != null)
            {
                if (historyDataQueryInfoDto.SearchRegisterAddress == null)
                {
                    historyDataQueryInfoDto.SearchRegisterAddress = new AddressInfoDto();
                }
                SearchRegisterAddress.Save(historyDataQueryInfoDto.SearchRegisterAddress);
            }

            if (ExportCSVInfo != null)
            {
                if (historyDataQueryInfoDto.ExportCSVInfo == null)
                {
                    historyDataQueryInfoDto.ExportCSVInfo = new ExportCSVInfoDto();
                }
                ExportCSVInfo.Save(historyDataQueryInfoDto.ExportCSVInfo);
            }
            if (ExportPDFInfo != null)
            {
                if (historyDataQueryInfoDto.ExportPDFInfo == null)
                {
                    historyDataQueryInfoDto.ExportPDFInfo = new ExportPDFInfoDto();
                }
                ExportPDFInfo.Save(historyDataQueryInfoDto.ExportPDFInfo);
            }
       
            if (SearchChannelAddress != null)
            {
                if (historyDataQueryInfoDto.SearchChannelAddress == null)
                {
                    historyDataQueryInfoDto.SearchChannelAddress = new AddressInfoDto();
                }
                SearchChannelAddress.Save(historyDataQueryInfoDto.SearchChannelAddress);
            }
            
            historyDataQueryInfoDto.IsKeywordEffective = IsKeywordEffective;
            historyDataQueryInfoDto.CalculateMax = CalculateMax;
            historyDataQueryInfoDto.CalculateMin = CalculateMin;
            historyDataQueryInfoDto.CalculateAvg = CalculateAvg;
            // Version 4 matches the last upgrade step in the DTO fetch, so reloading saved data
            // skips every upgrade branch.
            historyDataQueryInfoDto.Version = 4;
        }
    }
}

/*
 * Holds the alarm-and-event query settings as a CSLA child object: two feature flags, a query
 * type, four register addresses, and CSV and PDF export settings. A new object gets its children
 * in Child_Create. A stored one is built from a DTO through FetchAsChild, which first upgrades
 * older DTO layouts in place, and is written back through Save, which stamps the DTO at version 3.
 * Each address is required only while its feature is switched on, and the same conditions drive
 * the validation rules, the reference relations and IsPropertyEffective. Changing the query type
 * resizes the search register, and any child edit re-runs the address rules.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Components.Parts.ExportCSV;
using FenviDor.Hmi.Components.Parts.ExportPDF;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using FenviDor.Hmi.Reference;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.AlertAndEventPart
{
    //历史事件条件设置内容
    [Serializable]
    public class AlertAndEventQueryInfo : XmlModelBase<AlertAndEventQueryInfo>, IAlertAndEventQueryModel
    {
        /// <summary>
        /// Registered properties go through GetProperty and SetProperty, so CSLA rules and change
        /// notification apply. This flag decides whether the three search addresses are required.
        /// </summary>
        public static readonly PropertyInfo<bool> UseSearchFunctionProperty =
            RegisterProperty<bool>(a => a.UseSearchFunction);

        /// <summary>
        /// 启用查询功能
        /// </summary>
        public bool UseSearchFunction
        {
            get { return GetProperty(UseSearchFunctionProperty); }
            set { SetProperty(UseSearchFunctionProperty, value); }
        }

        /// <summary>
        /// The query type sets the search register's word count (see SetModelSearchRegWordCount)
        /// and decides whether SearchControlRegisterAddress is required at all.
        /// </summary>
        public static readonly PropertyInfo<SearchAlertAndEventQueryType> SearchTagTypeProperty =
            RegisterProperty<SearchAlertAndEventQueryType>(a => a.SearchTagType);

        /// <summary>
        /// 查询类型
        /// </summary>
        public SearchAlertAndEventQueryType SearchTagType
        {
            get { return GetProperty(SearchTagTypeProperty); }
            set { SetProperty(SearchTagTypeProperty, value); }
        }

        /// <summary>
        /// Registered as a child relationship, so the address object's own edits and validity are
        /// tracked with this parent. The setter is private, and within this class the instance is
        /// replaced only in Child_Create and Child_Fetch.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> SearchControlRegisterAddressProperty =
            RegisterProperty<AddressInfo>(c => c.SearchControlRegisterAddress, RelationshipTypes.Child);

        /// <summary>
        /// 查询控制位地址
        /// </summary>
        public AddressInfo SearchControlRegisterAddress
        {
            get { return GetProperty(SearchControlRegisterAddressProperty); }
            private set { SetProperty(SearchControlRegisterAddressProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> RegisterBitAddressProperty =
            RegisterProperty<AddressInfo>(c => c.RegisterBitAddress, RelationshipTypes.Child);

        /// <summary>
        /// 触发信号寄存器地址
        /// </summary>
        public AddressInfo RegisterBitAddress
        {
            get { return GetProperty(RegisterBitAddressProperty); }
            private set { SetProperty(RegisterBitAddressProperty, value); }
        }

        /// <summary>
        /// A word address whose RegCount and word count follow SearchTagType rather than being
        /// entered by hand.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> SearchRegisterAddressProperty =
            RegisterProperty<AddressInfo>(c => c.SearchRegisterAddress, RelationshipTypes.Child);

        /// <summary>
        /// 查询条件寄存器地址
        /// </summary>
        public AddressInfo SearchRegisterAddress
        {
            get { return GetProperty(SearchRegisterAddressProperty); }
            private set { SetProperty(SearchRegisterAddressProperty, value); }
        }

        /// <summary>
        /// Gates ControlRegisterAddress independently of UseSearchFunction.
        /// </summary>
        public static readonly PropertyInfo<bool> UseControlFunctionProperty =
            RegisterProperty<bool>(a => a.UseControlFunction);

        /// <summary>
        /// 启用控制功能
        /// </summary>
        public bool UseControlFunction
        {
            get { return GetProperty(UseControlFunctionProperty); }
            set { SetProperty(UseControlFunctionProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> ControlRegisterAddressProperty =
            RegisterProperty<AddressInfo>(c => c.ControlRegisterAddress, RelationshipTypes.Child);

        /// <summary>
        /// 控制地址
        /// </summary>
        public AddressInfo ControlRegisterAddress
        {
            get { return GetProperty(ControlRegisterAddressProperty); }
            private set { SetProperty(ControlRegisterAddressProperty, value); }
        }

        /// <summary>
        /// The export settings are child objects too, but no rule, reference relation or
        /// effectiveness check in this class covers them.
        /// </summary>
        public static readonly PropertyInfo<ExportCSVInfo> ExportCSVInfoProperty =
            RegisterProperty<ExportCSVInfo>(c => c.ExportCSVInfo, RelationshipTypes.Child);

        /// <summary>
        /// 导出CSV组件
        /// </summary>
        public ExportCSVInfo ExportCSVInfo
        {
            get { return GetProperty(ExportCSVInfoProperty); }
            private set { SetProperty(ExportCSVInfoProperty, value); }
        }

        public static readonly PropertyInfo<ExportPDFInfo> ExportPDFInfoProperty =
            RegisterProperty<ExportPDFInfo>(c => c.ExportPDFInfo, RelationshipTypes.Child);

        /// <summary>
        /// 导出PDF组件
        /// </summary>
        public ExportPDFInfo ExportPDFInfo
        {
            get { return GetProperty(ExportPDFInfoProperty); }
            private set { SetProperty(ExportPDFInfoProperty, value); }
        }


        #region 显示关系定义

        /// <summary>
        /// 查询控制位地址
        /// </summary>
        IWritableAddress IAlertAndEventQueryModel.SearchControlRegisterAddress
        {
            // These explicit interface members return the same child instances through narrower
            // interface types; the interface exposes getters only.
            get { return SearchControlRegisterAddress; }
        }

        /// <summary>
        /// 触发信号寄存器地址
        /// </summary>
        IWritableAddress IAlertAndEventQueryModel.RegisterBitAddress
        {
            get { return RegisterBitAddress; }
        }

        /// <summary>
        /// 查询条件寄存器地址
        /// </summary>
        IWritableAddress IAlertAndEventQueryModel.SearchRegisterAddress
        {
            get { return SearchRegisterAddress; }
        }

        /// <summary>
        /// 控制地址
        /// </summary>
        IWritableAddress IAlertAndEventQueryModel.ControlRegisterAddress
        {
            get { return ControlRegisterAddress; }
        }

         /// <summary>
        /// 导出CSV组件
        /// </summary>
        IExportCSVModel IAlertAndEventQueryModel.ExportCSVInfo
        {
            get { return ExportCSVInfo; }
        }

        /// <summary>
        /// 导出PDF组件
        /// </summary>
        IExportPDFModel IAlertAndEventQueryModel.ExportPDFInfo
        {
            get { return ExportPDFInfo; }
        }

        #endregion

        #region 构造

        /// <summary>
        /// Private, so instances come only from CreateAsChild or FetchAsChild through the data
        /// portal.
        /// </summary>
        private AlertAndEventQueryInfo()
        {
            // 通过工厂进行创建
        }

        /// <summary>
        /// The data portal creates the child and calls Child_Create on it.
        /// </summary>
        public static AlertAndEventQueryInfo CreateAsChild()
        {
            return DataPortal.CreateChild<AlertAndEventQueryInfo>();
        }

        //由属性的集合生成方法调用
        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the private setters assign the children without running
            // rules or authorization on each assignment.
            using (BypassPropertyChecks)
            {
                RegisterBitAddress = AddressInfo.CreateAsChild();
                // The trigger is a single bit; the search, search-control and control registers
                // are words.
                RegisterBitAddress.AddressType = AddressType.Bit;

                SearchRegisterAddress = AddressInfo.CreateAsChild();
                SearchRegisterAddress.AddressType = AddressType.Word;
                // This address's word count is derived from the query type rather than entered;
                // see SetModelSearchRegWordCount.
                SearchRegisterAddress.WordCountIsVisible = false;

                SearchControlRegisterAddress = AddressInfo.CreateAsChild();
                SearchControlRegisterAddress.DataTypeCase = DataTypeCase.BinaryWord;
                SearchControlRegisterAddress.AddressType = AddressType.Word;

                // Must come after SearchRegisterAddress is created, because it writes into that
                // object. It uses whatever SearchTagType a new object starts with, which is the
                // enum's default value.
                SetModelSearchRegWordCount();

                ControlRegisterAddress = AddressInfo.CreateAsChild();
                ControlRegisterAddress.AddressType = AddressType.Word;
                ControlRegisterAddress.DataTypeCase = DataTypeCase.BinaryWord;

                ExportCSVInfo = ExportCSVInfo.CreateAsChild();
                ExportPDFInfo = ExportPDFInfo.CreateAsChild();
            }

            base.Child_Create();
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);

            // Only a query-type change resizes the search register. For example, switching to
            // RollingNormalSearch sets both RegCount and the word count to 12.
            if (property == SearchTagTypeProperty)
                SetModelSearchRegWordCount();
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            // The address rules are attached to this parent's properties. A child edit, such as
            // entering an abbreviation, would not re-run them on its own, so all four are
            // rechecked and change notification is raised here.
            CheckRulesAndNotifyChanged(RegisterBitAddressProperty);
            CheckRulesAndNotifyChanged(SearchRegisterAddressProperty);
            CheckRulesAndNotifyChanged(SearchControlRegisterAddressProperty);
            CheckRulesAndNotifyChanged(ControlRegisterAddressProperty);
        }

        /// <summary>
        /// These public wrappers let code outside the class revalidate, for example after it
        /// changes one of the flags.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        public void CheckRules(IPropertyInfo property)
        {
            BusinessRules.CheckRules(property);
        }

        /// <summary>
        /// A public wrapper over the protected base method. OnChildChanged uses it for each address
        /// property.
        /// </summary>
        public void CheckRulesAndNotifyChanged(IPropertyInfo property)
        {
            base.CheckRulesAndNotifyChanged(property);
        }

        #endregion

        #region 业务规则
        
        /// <summary>
        /// Each address gets one Lambda rule. The rule reports the same localized address error
        /// when the address is required but its Abbreviation is null or empty.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            AddSearchControlRegisterAddressRule();
            AddRegisterBitAddressRule();
            AddSearchRegisterAddressRule();
            AddControlRegisterAddressRule();
        }

        //查询控制位地址
        private void AddSearchControlRegisterAddressRule()
        {
            // Each run reads the flags from the target afresh, so the outcome follows later flag
            // changes once the rules are rechecked.
            BusinessRules.AddRule(new Lambda(SearchControlRegisterAddressProperty, t =>
            {
                var target = (AlertAndEventQueryInfo) t.Target;

                // This address is required only when search is on and the type is SearchByControlRegister,
                // the same condition IsPropertyEffective uses. A null or empty abbreviation counts
                // as unset.
                if (target.UseSearchFunction 
                    && target.SearchTagType == SearchAlertAndEventQueryType.SearchByControlRegister 
                    && string.IsNullOrEmpty(target.SearchControlRegisterAddress.Abbreviation))
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.Error_Address}"));
            }));
        }

        //触发信号寄存器地址
        private void AddRegisterBitAddressRule()
        {
            BusinessRules.AddRule(new Lambda(RegisterBitAddressProperty, t =>
            {
                var target = (AlertAndEventQueryInfo) t.Target;

                // Required whenever search is on, whatever the query type.
                if (target.UseSearchFunction && string.IsNullOrEmpty(target.RegisterBitAddress.Abbreviation))
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.Error_Address}"));
            }));
        }

        //查询条件寄存器地址
        private void AddSearchRegisterAddressRule()
        {
            BusinessRules.AddRule(new Lambda(SearchRegisterAddressProperty, t =>
            {
                var target = (AlertAndEventQueryInfo) t.Target;

                if (target.UseSearchFunction && string.IsNullOrEmpty(target.SearchRegisterAddress.Abbreviation))
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.Error_Address}"));
            }));
        }

        //控制地址
        private void AddControlRegisterAddressRule()
        {
            BusinessRules.AddRule(new Lambda(ControlRegisterAddressProperty, t =>
            {
                var target = (AlertAndEventQueryInfo) t.Target;

                // Depends only on UseControlFunction, not on the search flag.
                if (target.UseControlFunction && string.IsNullOrEmpty(target.ControlRegisterAddress.Abbreviation))
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.Error_Address}"));
            }));
        }

        #endregion

        #region 参照支持

        /// <summary>
        /// Links each address to the flag properties its requirement depends on. The pairings match
        /// IsPropertyEffective; the search control address is tied to both the search flag and the
        /// query type.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            referenceRelations.Add(new ReferenceRelationInfo(SearchControlRegisterAddressProperty,
                new IPropertyInfo[] {UseSearchFunctionProperty, SearchTagTypeProperty}, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(RegisterBitAddressProperty, UseSearchFunctionProperty,
                ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(SearchRegisterAddressProperty, UseSearchFunctionProperty,
                ReferenceTypes.Address));

            referenceRelations.Add(new ReferenceRelationInfo(ControlRegisterAddressProperty, UseControlFunctionProperty,
                ReferenceTypes.Address));
        }

        #endregion

        #region IModelBase接口实现

        /// <summary>
        /// Reports whether a property takes part in the current configuration. For example, with
        /// UseSearchFunction true and SearchTagType NormalSearch, SearchControlRegisterAddress is
        /// not effective, while the bit and search register addresses are. Properties not listed
        /// here defer to the base class.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == SearchControlRegisterAddressProperty)
                return UseSearchFunction && SearchTagType == SearchAlertAndEventQueryType.SearchByControlRegister;

            if (property == RegisterBitAddressProperty)
                return UseSearchFunction;

            if (property == SearchRegisterAddressProperty)
                return UseSearchFunction;

            if (property == ControlRegisterAddressProperty)
                return UseControlFunction;

            return base.IsPropertyEffective(property);
        }
        
        #endregion

        #region 数传递对象及造型支持

        /// <summary>
        /// The data portal builds the object and calls Child_Fetch with this DTO.
        /// </summary>
        public static AlertAndEventQueryInfo FetchAsChild(AlertAndEventQueryInfoDto alertAndEventQueryInfoDto)
        {
            return DataPortal.FetchChild<AlertAndEventQueryInfo>(alertAndEventQueryInfoDto);
        }

        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(AlertAndEventQueryInfoDto alertAndEventQueryInfoDto)
        {
            // A null DTO is rejected first. The DTO itself is then upgraded in place before it is
            // read. Below version 2, the search register counts are recalculated from the query
            // type. Below version 3, missing PDF settings are filled in. A DTO written by Save
            // carries version 3 and skips both steps.
            if (alertAndEventQueryInfoDto == null)
                throw new ArgumentNullException("alertAndEventQueryInfoDto");

            //根据0.0.0.109升级为0.0.0.202，修复查询步长bug，以前保存的工业版本为0
            if (alertAndEventQueryInfoDto.Version < 2)
                SetDtoSearchRegWordCount(alertAndEventQueryInfoDto);

            //根据0.0.0.202升级为0.0.0.204，增加SD Card功能，以前保存的工业版本为0、1
            if (alertAndEventQueryInfoDto.Version < 3 && alertAndEventQueryInfoDto.ExportPDFInfo == null)
            {
                // The default PDF settings use a bit trigger, word addresses, a 16-word string
                // address for the file name, and the subdirectory name PDF_EVENT.
                alertAndEventQueryInfoDto.ExportPDFInfo = new ExportPDFInfoDto()
                {
                    TriggerRegisterAddressPDF = AddressInfoDto.GetBitAddress(),
                    RegisterLocationAddressPDF = AddressInfoDto.GetWordAddress(),
                    SubDirectoryPDF = "PDF_EVENT",
                    CustomFileNameAddressPDF = new AddressInfoDto()
                    {
                        DataType = DataTypeDto.String,
                        DataTypeIsVisible = false,
                        WordCount = 16,
                    },
                    ExportProgressAddressPDF = AddressInfoDto.GetWordAddress(),
                    SubDirectoryAddressPDF = AddressInfoDto.GetWordAddress(),
                };
                // Raises the subdirectory address to 16 words after the initializer, the same size
                // as the file-name address.
                alertAndEventQueryInfoDto.ExportPDFInfo.SubDirectoryAddressPDF.WordCount = 16;
            }

            // Values are loaded from the DTO after the upgrade steps above have run.
            using (BypassPropertyChecks)
            {
                UseSearchFunction = alertAndEventQueryInfoDto.UseSearchFunction;
                SearchTagType = alertAndEventQueryInfoDto.SearchTagType.FromDto();

                // Each child is read only when the DTO has it. A missing one leaves that property
                // without a value, and Save then skips it.
                if (alertAndEventQueryInfoDto.SearchControlRegisterAddress != null)
                {
                    SearchControlRegisterAddress =
                        AddressInfo.FetchAsChild(alertAndEventQueryInfoDto.SearchControlRegisterAddress);
                    // The data type is forced back to BinaryWord after loading, as in
                    // Child_Create, whatever the DTO stored.
                    SearchControlRegisterAddress.DataTypeCase = DataTypeCase.BinaryWord;
                }

                if (alertAndEventQueryInfoDto.RegisterBitAddress != null)
                    RegisterBitAddress = AddressInfo.FetchAsChild(alertAndEventQueryInfoDto.RegisterBitAddress);

                // SetModelSearchRegWordCount is not called in this method, so the search register
                // keeps the word count stored in the DTO, corrected above for DTOs below version
                // 2.
                if (alertAndEventQueryInfoDto.SearchRegisterAddress != null)
                    SearchRegisterAddress = AddressInfo.FetchAsChild(alertAndEventQueryInfoDto.SearchRegisterAddress);

                UseControlFunction = alertAndEventQueryInfoDto.UseControlFunction;
                if (alertAndEventQueryInfoDto.ControlRegisterAddress != null)
                {
                    ControlRegisterAddress =
                        AddressInfo.FetchAsChild(alertAndEventQueryInfoDto.ControlRegisterAddress);
                    // Same BinaryWord override as for the search control address.
                    ControlRegisterAddress.DataTypeCase = DataTypeCase.BinaryWord;
                }

                if (alertAndEventQueryInfoDto.ExportCSVInfo != null)
                    ExportCSVInfo = ExportCSVInfo.FetchAsChild(alertAndEventQueryInfoDto.ExportCSVInfo);

                // A DTO below version 3 always reaches this point with PDF settings, because the
                // upgrade step above fills them in when missing.
                if (alertAndEventQueryInfoDto.ExportPDFInfo != null)
                    ExportPDFInfo = ExportPDFInfo.FetchAsChild(alertAndEventQueryInfoDto.ExportPDFInfo);
            }
        }

        //设置模型因查询类型而改变的查询条件寄存器步长
        private void SetModelSearchRegWordCount()
        {
            // The step depends on the query type. NormalSearch needs 3 words, the two rolling searches
            // need 12, and any other type needs 1. RegCount and the word count are
            // always set equal.
            switch (SearchTagType)
            {
                case SearchAlertAndEventQueryType.NormalSearch:
                    SearchRegisterAddress.RegCount = 3;
                    SearchRegisterAddress.SetWordCount(3);
                    break;

                case SearchAlertAndEventQueryType.RollingNormalSearch:
                case SearchAlertAndEventQueryType.RollingPromoteAlarmSearch:
                    SearchRegisterAddress.RegCount = 12;
                    SearchRegisterAddress.SetWordCount(12);
                    break;

                // Any type not listed above falls here, including SearchByControlRegister, which
                // gets a one-word register.
                default:
                    SearchRegisterAddress.RegCount = 1;
                    SearchRegisterAddress.SetWordCount(1);
                    break;
            }
        }

        //设置Dto因查询类型而改变的查询条件寄存器步长，仅供旧Dto升级使用
        private void SetDtoSearchRegWordCount(AlertAndEventQueryInfoDto alertAndEventQueryInfoDto)
        {
            // Mirrors SetModelSearchRegWordCount on the DTO enum and writes WordCount directly. It
            // is called only from Child_Fetch for DTOs below version 2.
            switch (alertAndEventQueryInfoDto.SearchTagType)
            {
                case SearchAlertAndEventQueryTypeDto.NormalSearch:
                    alertAndEventQueryInfoDto.SearchRegisterAddress.RegCount = 3;
                    alertAndEventQueryInfoDto.SearchRegisterAddress.WordCount = 3;
                    break;

                case SearchAlertAndEventQueryTypeDto.RollingNormalSearch:
                case SearchAlertAndEventQueryTypeDto.RollingPromoteAlarmSearch:
                    alertAndEventQueryInfoDto.SearchRegisterAddress.RegCount = 12;
                    alertAndEventQueryInfoDto.SearchRegisterAddress.WordCount = 12;
                    break;

                default:
                    alertAndEventQueryInfoDto.SearchRegisterAddress.RegCount = 1;
                    alertAndEventQueryInfoDto.SearchRegisterAddress.WordCount = 1;
                    break;
            }
        }

        /// <summary>
        /// Writes into an existing DTO rather than building a new one. Missing child DTOs are
        /// created, existing ones are overwritten by each child's Save, and a null child leaves the
        /// DTO's entry as it was.
        /// </summary>
        public void Save(AlertAndEventQueryInfoDto alertAndEventQueryInfoDto)
        {
            if (alertAndEventQueryInfoDto == null)
                throw new ArgumentNullException("alertAndEventQueryInfoDto");

            alertAndEventQueryInfoDto.UseSearchFunction = UseSearchFunction;
            alertAndEventQueryInfoDto.SearchTagType = SearchTagType.ToDto();

            if (SearchControlRegisterAddress != null)
            {
                if (alertAndEventQueryInfoDto.SearchControlRegisterAddress == null)
                    alertAndEventQueryInfoDto.SearchControlRegisterAddress = new AddressInfoDto();

                SearchControlRegisterAddress.Save(alertAndEventQueryInfoDto.SearchControlRegisterAddress);
            }

            if (RegisterBitAddress != null)
            {
                if (alertAndEventQueryInfoDto.RegisterBitAddress == null)
                    alertAndEventQueryInfoDto.RegisterBitAddress = new AddressInfoDto();

                RegisterBitAddress.Save(alertAndEventQueryInfoDto.RegisterBitAddress);
            }

            if (SearchRegisterAddress != null)
            {
                if (alertAndEventQueryInfoDto.SearchRegisterAddress == null)
                    alertAndEventQueryInfoDto.SearchRegisterAddress = new AddressInfoDto();

                SearchRegisterAddress.Save(alertAndEventQueryInfoDto.SearchRegisterAddress);
            }

            alertAndEventQueryInfoDto.UseControlFunction = UseControlFunction;
            if (ControlRegisterAddress != null)
            {
                if (alertAndEventQueryInfoDto.ControlRegisterAddress == null)
                    alertAndEventQueryInfoDto.ControlRegisterAddress = new AddressInfoDto();

                ControlRegisterAddress.Save(alertAndEventQueryInfoDto.ControlRegisterAddress);
            }

            if (ExportCSVInfo != null)
            {
                if (alertAndEventQueryInfoDto.ExportCSVInfo == null)
                    alertAndEventQueryInfoDto.ExportCSVInfo = new ExportCSVInfoDto();
                ExportCSVInfo.Save(alertAndEventQueryInfoDto.ExportCSVInfo);
            }

            if (ExportPDFInfo != null)
            {
                if (alertAndEventQueryInfoDto.ExportPDFInfo == null)
                    alertAndEventQueryInfoDto.ExportPDFInfo = new ExportPDFInfoDto();
                ExportPDFInfo.Save(alertAndEventQueryInfoDto.ExportPDFInfo);
            }

            // Stamped last so the next Child_Fetch of this DTO skips both upgrade steps (Version <
            // 2 and Version < 3).
            alertAndEventQueryInfoDto.Version = 3;
        }

        #endregion

    }
}

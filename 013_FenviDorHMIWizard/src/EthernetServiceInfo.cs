/*
 * Editable CSLA child model for one Ethernet service entry. It holds address, port, protocol
 * (PLCID, PLCName), a slave station number that is either fixed or read from an address, advanced
 * port settings and an OPC UA server configuration. Child_Create fills in defaults and Child_Fetch
 * loads a DTO; edits are then validated by the rules from AddBusinessRules, and Save writes
 * everything back to a DTO. PropertyHasChanged keeps the display strings PortString and
 * SlaveDeviceNoString current and mirrors IsOPCUAService and Port into OPCUAConfigInfo. Changes
 * inside the station address revalidate it through OnChildChanged and, after a fetch, through an
 * extra PropertyChanged handler.
 */
namespace FenviDor.HMIWizard
{
    using System;
    using System.Collections.Generic;

    using Csla;
    using Csla.Core;
    using Csla.Rules;
    using Csla.Rules.CommonRules;

    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Reference;
    using FenviDor.Locating;
    using FenviDor.Model;
    using FenviDor.Models.HMI;
    using FenviDor.Reference;

    using AddressInfo = FenviDor.Models.HMI.AddressInfo;

    /// <summary>
    /// Ethernet服务。
    /// </summary>
    [Serializable]
    public class EthernetServiceInfo : XmlModelBase<EthernetServiceInfo>, ILocationDescriptor, IEthernetServiceModel
    {

        #region fields

        public static readonly PropertyInfo<Guid> DeviceIdProperty   = RegisterProperty<Guid>(c => c.DeviceId);
        public static readonly PropertyInfo<string> IPProperty = RegisterProperty<string>(c => c.IP);
        public static readonly PropertyInfo<int> PortProperty = RegisterProperty<int>(c => c.Port);
        public static readonly PropertyInfo<int> PLCIDProperty = RegisterProperty<int>(c => c.PLCID);
        public static readonly PropertyInfo<string> PLCNameProperty = RegisterProperty<string>(c => c.PLCName);
        public static readonly PropertyInfo<int> SlaveDeviceNoProperty = RegisterProperty<int>(c => c.SlaveDeviceNo);
        public static readonly PropertyInfo<bool> UseVariableAsSlaveDeviceNoProperty = RegisterProperty<bool>(c => c.UseVariableAsSlaveDeviceNo);
        /// <summary>
        /// The address, the advanced settings and the OPC UA configuration are registered as child
        /// objects, so CSLA tracks their state as part of this object.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> AddressOfStationNoProperty = RegisterProperty<AddressInfo>(c => c.AddressOfStationNo, RelationshipTypes.Child);
        public static readonly PropertyInfo<bool> UseAddrMapProperty = RegisterProperty<bool>(c => c.UseAddrMap);
        public static readonly PropertyInfo<PortInfo> AdvanceSettingProperty = RegisterProperty<PortInfo>(c => c.AdvanceSetting, RelationshipTypes.Child);
        public static readonly PropertyInfo<bool> IsExistOPCUAServiceProperty = RegisterProperty<bool>(c => c.IsExistOPCUAService, RelationshipTypes.Child);
        public static readonly PropertyInfo<bool> IsOPCUAServiceProperty = RegisterProperty<bool>(c => c.IsOPCUAService, RelationshipTypes.Child);
        public static readonly PropertyInfo<OPCUAConfigInfo> OPCUAConfigInfoProperty = RegisterProperty<OPCUAConfigInfo>(c => c.OPCUAConfigInfo, RelationshipTypes.Child);

        #endregion

        #region props

        public Guid DeviceId
        {
            get { return GetProperty(DeviceIdProperty); }
            // The private setter uses LoadProperty, so the id is set only by Create and Fetch,
            // without rule checks or dirty marking.
            private set { LoadProperty(DeviceIdProperty, value); }
        }
        public string IP
        {
            get { return GetProperty(IPProperty); }
            set { SetProperty(IPProperty, value); }
        }
        public int Port
        {
            get { return GetProperty(PortProperty); }
            set { SetProperty(PortProperty, value); }
        }
        /// <summary>
        /// Read-only text form of Port. PropertyHasChanged raises its notification whenever Port
        /// changes.
        /// </summary>
        public string PortString
        {
            get { return Port.ToString(); }
        }
        public int PLCID
        {
            get { return GetProperty(PLCIDProperty); }
            set { SetProperty(PLCIDProperty, value); }
        }
        public string PLCName
        {
            get { return GetProperty(PLCNameProperty); }
            set { SetProperty(PLCNameProperty, value); }
        }
        public int SlaveDeviceNo
        {
            get { return GetProperty(SlaveDeviceNoProperty); }
            set { SetProperty(SlaveDeviceNoProperty, value); }
        }
        public bool UseVariableAsSlaveDeviceNo
        {
            get { return GetProperty(UseVariableAsSlaveDeviceNoProperty); }
            set { SetProperty(UseVariableAsSlaveDeviceNoProperty, value); }
        }
        public AddressInfo AddressOfStationNo
        {
            get { return GetProperty(AddressOfStationNoProperty); }
            set { SetProperty(AddressOfStationNoProperty, value); }
        }
        public string SlaveDeviceNoString
        {
            get
            {
                // With the flag on, this shows the address abbreviation; otherwise it shows the
                // number, so the default SlaveDeviceNo of 1 gives "1".
                return UseVariableAsSlaveDeviceNo ? AddressOfStationNo.Abbreviation : SlaveDeviceNo.ToString();
            }
        }
        public bool UseAddrMap
        {
            get { return GetProperty(UseAddrMapProperty); }
            set { SetProperty(UseAddrMapProperty, value); }
        }
        public PortInfo AdvanceSetting
        {
            get { return GetProperty(AdvanceSettingProperty); }
            set { SetProperty(AdvanceSettingProperty, value); }
        }

        public bool IsExistOPCUAService
        {
            get { return GetProperty(IsExistOPCUAServiceProperty); }
            set { SetProperty(IsExistOPCUAServiceProperty, value); }
        }

        public bool IsOPCUAService
        {
            get { return GetProperty(IsOPCUAServiceProperty); }
            set { SetProperty(IsOPCUAServiceProperty, value); }
        }

        public OPCUAConfigInfo OPCUAConfigInfo
        {
            get { return GetProperty(OPCUAConfigInfoProperty); }
            set { SetProperty(OPCUAConfigInfoProperty, value); }
        }

        /// <summary>
        /// Not registered with CSLA, so setting it raises no notification, and Save does not write
        /// it.
        /// </summary>
        public bool IsEdit { get; set; }
        #endregion

        #region 构造函数、工厂方法

        private EthernetServiceInfo()
        { /* Require use of factory methods */
        }

        public static EthernetServiceInfo CreateAsChild()
        {
            return DataPortal.CreateChild<EthernetServiceInfo>();
        }

        #endregion

        #region 数据PortInfo

        /// <summary>Create a new object.</summary>
        protected override void Child_Create()
        {
            // Under BypassPropertyChecks the defaults are assigned without rule checks, dirty
            // marking or the syncing in PropertyHasChanged.
            using (BypassPropertyChecks)
            {
                DeviceId = Guid.NewGuid();
                Port = 3000;
                SlaveDeviceNo = 1;
                AddressOfStationNo = AddressInfo.CreateAsChild();
                AddressOfStationNo.AddressType = AddressType.Word;
                AdvanceSetting = PortInfo.CreateAsChild();
                OPCUAConfigInfo = OPCUAConfigInfo.CreateAsChild();
                // Links the new OPC UA configuration to this service's id. The collection's Save
                // later keeps the configuration that belongs to this id.
                OPCUAConfigInfo.ServerId = this.DeviceId;
            }

            // The base call runs after the defaults are set, so CSLA checks the rules against
            // them. PLCID stays 0 here, so the PLCID rule reports an error and a new entry starts
            // out invalid.
            base.Child_Create();
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            // Only a change in the station address child reruns its rule. Changes in other
            // children pass to the base handling alone.
            if (e.ChildObject == AddressOfStationNo)
            {
                CheckRulesAndNotifyChanged(AddressOfStationNoProperty);
            }
        }

        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        public void CheckRules(IPropertyInfo property)
        {
            BusinessRules.CheckRules(property);
        }

        /// <summary>
        /// Runs at the end of Child_Fetch. Objects made by Child_Create never attach this handler
        /// and rely on OnChildChanged instead.
        /// </summary>
        protected override void OnFetched()
        {
            base.OnFetched();
            BindEvents();
        }

        private void BindEvents()
        {
            // Throws if AddressOfStationNo is null. A fetch creates a default address when the DTO
            // held no address, because Child_Create is not run on a fetch.
            AddressOfStationNo.PropertyChanged += AddressStation_PropertyChanged;
        }

        void AddressStation_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Revalidates the "select an address" rule whenever a property of the address changes.
            CheckRulesAndNotifyChanged(AddressOfStationNoProperty);
        }


        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // Toggling UseVariableAsSlaveDeviceNo reruns the address rule, so turning the flag on
            // while the abbreviation is empty shows the error at once.
            var dependency = new Dependency(UseVariableAsSlaveDeviceNoProperty, AddressOfStationNoProperty);
            BusinessRules.AddRule(dependency);

            // An error is raised only when the flag is on and the abbreviation is empty. With the
            // flag off, the address is ignored.
            var rule = new Lambda(AddressOfStationNoProperty, c =>
                {
                    var model = (EthernetServiceInfo)c.Target;
                    if (model.UseVariableAsSlaveDeviceNo && string.IsNullOrEmpty(model.AddressOfStationNo.Abbreviation))
                    {
                        c.AddErrorResult(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIWizard.EthernetServiceInfo.PleaseSelectAnAddress}"));
                    }
                });
            BusinessRules.AddRule(rule);

            // Both checks attach their error to PLCID, so they appear on the protocol field. The
            // rule is tied to PLCID only, so after setting IsExistOPCUAService or IsOPCUAService,
            // CheckRules(PLCIDProperty) or CheckRules() must be called to see the second error.
            var plcIdRule = new Lambda(PLCIDProperty, c =>
                {
                    var model = (EthernetServiceInfo)c.Target;
                    // Zero or negative means no protocol has been chosen yet.
                    if(model.PLCID <= 0)
                    {
                        c.AddErrorResult(PLCIDProperty, ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIWizard.EthernetServiceInfo.PleaseSelectAnProtocol}"));
                    }

                    if (model.IsExistOPCUAService && model.IsOPCUAService)
                    {
                        c.AddErrorResult(PLCIDProperty, ICSharpCode.Core.StringParser.Parse($"OPCUA服务已存在"));
                    }
                });
            BusinessRules.AddRule(plcIdRule);
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);

            // These three properties feed SlaveDeviceNoString, so a change to any of them
            // refreshes its bindings.
            if (property == UseVariableAsSlaveDeviceNoProperty || property == SlaveDeviceNoProperty || property == AddressOfStationNoProperty)
            {
                OnPropertyChanged("SlaveDeviceNoString");
            }
            if (property == PortProperty)
                OnPropertyChanged("PortString");
            if (property == PLCIDProperty)
            {
                // Rechecks the PLCID rule explicitly, then announces IsSelfValid and IsValid so
                // that bound views refresh their validity state.
                BusinessRules.CheckRules(PLCIDProperty);
                OnPropertyChanged("IsSelfValid");
                OnPropertyChanged("IsValid");
            }

            // The null guard is needed because a fetch leaves OPCUAConfigInfo null when the DTO
            // had none. This sync runs only for edits, not during Create or Fetch under
            // BypassPropertyChecks.
            if (property == IsOPCUAServiceProperty && OPCUAConfigInfo != null)
            {
                OPCUAConfigInfo.UseOPCUA = IsOPCUAService;
            }

            if (property == PortProperty && OPCUAConfigInfo != null)
            {
                // Keeps the OPC UA server port equal to the service port. For example, setting
                // Port to 4840 makes ServerPort 4840.
                OPCUAConfigInfo.ServerPort = Port;
            }
        }
        #endregion

        #region 数据访问

        /// <summary>
        /// Goes through the DataPortal so that CSLA marks the result as a fetched child, then calls
        /// Child_Fetch.
        /// </summary>
        public static EthernetServiceInfo FetchAsChild(EthernetServiceInfoDto ethernetServiceInfoDto)
        {
            return DataPortal.FetchChild<EthernetServiceInfo>(ethernetServiceInfoDto);
        }

        [System.Reflection.Obfuscation]
        private void Child_Fetch(EthernetServiceInfoDto ethernetServiceInfoDto)
        {
            if (ethernetServiceInfoDto == null)
            {
                throw new ArgumentNullException("ethernetServiceInfoDto");
            }

            // Loaded values skip rule checks, dirty marking and the syncing in PropertyHasChanged.
            using (BypassPropertyChecks)
            {
                DeviceId = ethernetServiceInfoDto.DeviceId;
                IP = ethernetServiceInfoDto.IP;
                Port = ethernetServiceInfoDto.Port;
                PLCID = ethernetServiceInfoDto.PLCID;
                PLCName = ethernetServiceInfoDto.PLCName;
                IsOPCUAService = ethernetServiceInfoDto.IsOPCUAService;

                SlaveDeviceNo = ethernetServiceInfoDto.SlaveDeviceNo;
                UseVariableAsSlaveDeviceNo = ethernetServiceInfoDto.UseVariableAsSlaveDeviceNo;
                if (ethernetServiceInfoDto.AddressOfStationNo != null)
                    AddressOfStationNo = AddressInfo.FetchAsChild(ethernetServiceInfoDto.AddressOfStationNo);
                else
                {
                    // A missing address gets the same Word-typed default as Child_Create, so the
                    // address is never null after a fetch.
                    AddressOfStationNo = AddressInfo.CreateAsChild();
                    AddressOfStationNo.AddressType = AddressType.Word;
                }
                // Unlike Create, AdvanceSetting and OPCUAConfigInfo stay null when the DTO lacks
                // them. Save and PropertyHasChanged guard against that null.
                if (ethernetServiceInfoDto.AdvanceSetting != null)
                    AdvanceSetting = PortInfo.FetchAsChild(ethernetServiceInfoDto.AdvanceSetting);

                if (ethernetServiceInfoDto.OPCUAConfigInfo != null)
                {
                    OPCUAConfigInfo = OPCUAConfigInfo.FetchAsChild(ethernetServiceInfoDto.OPCUAConfigInfo);
                }

                UseAddrMap = ethernetServiceInfoDto.UseAddrMap;
            }

            // Called after the bypass block, so the handler is attached only once the properties
            // are fully loaded.
            OnFetched();
        }

        /// <summary>
        /// Fills the caller's DTO in place. Nested DTOs that are already there are updated rather
        /// than replaced.
        /// </summary>
        public void Save(EthernetServiceInfoDto ethernetServiceInfoDto)
        {
            if (ethernetServiceInfoDto == null)
            {
                throw new ArgumentNullException("ethernetServiceInfoDto");
            }

            ethernetServiceInfoDto.DeviceId = DeviceId;
            ethernetServiceInfoDto.IP = IP;
            ethernetServiceInfoDto.Port = Port;
            ethernetServiceInfoDto.PLCID = PLCID;
            ethernetServiceInfoDto.PLCName = PLCName;
            ethernetServiceInfoDto.SlaveDeviceNo = SlaveDeviceNo;
            ethernetServiceInfoDto.UseVariableAsSlaveDeviceNo = UseVariableAsSlaveDeviceNo;
            if (AddressOfStationNo != null)
            {
                if (ethernetServiceInfoDto.AddressOfStationNo == null)
                    ethernetServiceInfoDto.AddressOfStationNo = new AddressInfoDto();
                AddressOfStationNo.Save(ethernetServiceInfoDto.AddressOfStationNo);
            }
            if (AdvanceSetting != null)
            {
                if (ethernetServiceInfoDto.AdvanceSetting == null)
                    ethernetServiceInfoDto.AdvanceSetting = new PortInfoDto();

                // PLCID and PLCName are copied into the advanced-settings DTO first, and then
                // AdvanceSetting.Save writes its own data.
                ethernetServiceInfoDto.AdvanceSetting.PLCID = ethernetServiceInfoDto.PLCID;
                ethernetServiceInfoDto.AdvanceSetting.PLCName = ethernetServiceInfoDto.PLCName;
                AdvanceSetting.Save(ethernetServiceInfoDto.AdvanceSetting);
            }

            // OPC UA data is written only for an OPC UA service; the IsOPCUAService flag is
            // always written.
            ethernetServiceInfoDto.IsOPCUAService = IsOPCUAService;
            if (OPCUAConfigInfo != null && this.IsOPCUAService)
            {
                if (ethernetServiceInfoDto.OPCUAConfigInfo == null)
                    ethernetServiceInfoDto.OPCUAConfigInfo = FenviDor.Hmi.OPCUAConfigInfoDto.Default();

                // This changes the model as well as the DTO: the configuration's service name is
                // set from PLCName before it is saved.
                this.OPCUAConfigInfo.NetServiceName = PLCName;
                OPCUAConfigInfo.Save(ethernetServiceInfoDto.OPCUAConfigInfo);
            }

            ethernetServiceInfoDto.UseAddrMap = UseAddrMap;
            // Every save stamps version 1, whatever value the DTO had.
            ethernetServiceInfoDto.Version = 1;
        }
        #endregion


        #region ILocationDescriptor implements

        public string Location
        {
            get
            {
                // Localized text resolved through StringParser from a resource key.
                return ICSharpCode.Core.StringParser.Parse("${res:以太网服务}");
            }
        }
        /// <summary>
        /// Explicit interface member that exposes the station address as IWritableAddress to code
        /// working through IEthernetServiceModel.
        /// </summary>
        IWritableAddress IEthernetServiceModel.AddressOfStationNo
        {
            get { return AddressOfStationNo; }
        }
        #endregion

        #region 引用关系重载

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            // Registers the station address as an address reference, paired with the
            // UseVariableAsSlaveDeviceNo property.
            referenceRelations.Add(new ReferenceRelationInfo(AddressOfStationNoProperty, UseVariableAsSlaveDeviceNoProperty, ReferenceTypes.Address));
        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == AddressOfStationNoProperty)
            {
                // The station address counts as effective only while the flag is on. Every other
                // property is decided by the base.
                return this.UseVariableAsSlaveDeviceNo;
            }

            return base.IsPropertyEffective(property);
        }
        #endregion

    }
}

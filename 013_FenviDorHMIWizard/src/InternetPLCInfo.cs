/*
 * Represents one internet-connected PLC entry as a CSLA child business object: identity, PLC type,
 * alias, station-number options, IP address and port inputs, account data and OPC UA client
 * settings. A new instance gets its defaults and child objects in Child_Create, while a stored one
 * is rebuilt from an InternetPLCInfoDto in Child_Fetch and written back with Save, which stamps
 * Version 1. Validation rules check the alias against a list that RefreshDeviceAliases gathers
 * from the project, require a PLC id, and require a station address when that option is on.
 * Property and child change hooks re-run rules and raise notifications for the computed display
 * strings. Once a project context is attached, OnReferenced fills in register settings for the IP
 * and port variables.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using ICSharpCode.Core;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons;
using Torvoto.Services;
using FenviDor.Models.HMI;
using FenviDor.OPCUA;
using FenviDor.Hmi;
using FenviDor.Model;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Data;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.IPAddressInput;
using FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC;
using FenviDor.Hmi.OPCUA;

using FenviDor.Locating;

using FenviDor.Hmi.Project;

using FenviDor.Reference;
using FenviDor.Hmi.Reference;

namespace FenviDor.HMIWizard
{
	/// <summary>
	/// Serializable so the object graph can be copied or moved by CSLA. Instances are made only
	/// through the data portal factories below.
	/// </summary>
	[Serializable]
	public class InternetPLCInfo
		: XmlModelBase<InternetPLCInfo> , ILocationDescriptor, INotifyPropertyChanged
		, IInternetPLCModel
    {
        #region 前台编辑数据

		/// <summary>
		/// 标识
		/// </summary>
		public static readonly PropertyInfo<Guid> DeviceIdProperty =
			RegisterProperty<Guid>(c => c.DeviceId);

        /// <summary>
		/// 设备标识
		/// </summary>
		public Guid DeviceId {
			// Public reads go through the registered property so CSLA authorization and field
			// management apply.
			get { return GetProperty(DeviceIdProperty); }
			// LoadProperty stores the value without running rules or marking the object dirty.
			// Child_Create, Child_Fetch and InitDeviceId are the only places that assign it.
			private set { LoadProperty(DeviceIdProperty, value); }
		}

        /// <summary>
		/// 端口标识
		/// </summary>
		public static readonly PropertyInfo<int> COMPortIDProperty =
			RegisterProperty<int>(c => c.COMPortID);
		public int COMPortID {
			get { return GetProperty(COMPortIDProperty); }
			set { SetProperty(COMPortIDProperty, value); }
		}

        /// <summary>
		/// 端口名称
		/// </summary>
		public static readonly PropertyInfo<string> COMPortNameProperty =
			RegisterProperty<string>(c => c.COMPortName);
		public string COMPortName {
			get { return GetProperty(COMPortNameProperty); }
			set { SetProperty(COMPortNameProperty, value); }
		}

        /// <summary>
        /// PLC标识
        /// </summary>
        public static readonly PropertyInfo<int?> PLCIDProperty =
            RegisterProperty<int?>(c => c.PLCID);
        /// <summary>
        /// Nullable on purpose: null means no PLC type is chosen, which the PLCID rule reports as
        /// an error.
        /// </summary>
        public int? PLCID
        {
            get { return GetProperty(PLCIDProperty); }
            set { SetProperty(PLCIDProperty, value); }
        }
        public static readonly PropertyInfo<string> PLCNameProperty = RegisterProperty<string>(c => c.PLCName);
    	
    	public string PLCName
    	{
			get { return GetProperty(PLCNameProperty); }
			set { SetProperty(PLCNameProperty, value); }
		}

    	/// <summary>
        /// 设备别名
        /// </summary>
        public static readonly PropertyInfo<string> DeviceAliasProperty = RegisterProperty<string>(c => c.DeviceAlias);

	    /// <summary>
		/// 设备别名
		/// </summary>
		public string DeviceAlias
		{
			get { return GetProperty(DeviceAliasProperty); }
			set { SetProperty(DeviceAliasProperty, value); }
		}
		/// <summary>
		/// Plain CLR property outside the CSLA field manager, so setting it raises no change
		/// notification and runs no rules. Child_Fetch and Save do not copy it.
		/// </summary>
		public string OriginDeviceAlias { get; set; }

        /// <summary>
		/// 广播地址
		/// </summary>
		public static PropertyInfo<bool> UseBroadCastProperty = RegisterProperty<bool>(c => c.UseBroadCast);
		public bool UseBroadCast
		{
			get { return GetProperty(UseBroadCastProperty); }
			set { SetProperty(UseBroadCastProperty, value); }
		}

        /// <summary>
        /// 默认站号
        /// </summary>
        public static readonly PropertyInfo<int> DefaultStationProperty = RegisterProperty<int>(c => c.DefaultStation);
		public int DefaultStation
		{
			get { return GetProperty(DefaultStationProperty); }
			set { SetProperty(DefaultStationProperty, value); }
		}

		/// <summary>
        /// 是否使用地址作为站号
        /// </summary>
        public static readonly PropertyInfo<bool> UseAddressStationProperty = RegisterProperty<bool>(c => c.UseAddressStation);
		public bool UseAddressStation
		{
			get { return GetProperty(UseAddressStationProperty); }
			set { SetProperty(UseAddressStationProperty, value); }
		}

		/// <summary>
		/// 站号地址
		/// </summary>
		public static readonly PropertyInfo<AddressInfo> AddressOfStationNoProperty = RegisterProperty<AddressInfo>(c => c.AddressOfStationNo, RelationshipTypes.Child);
		/// <summary>
		/// Child relationship, so edits inside the address raise OnChildChanged here.
		/// IsPropertyEffective counts it only while UseAddressStation is true.
		/// </summary>
		public AddressInfo AddressOfStationNo
		{
			get { return GetProperty(AddressOfStationNoProperty); }
			private set { SetProperty(AddressOfStationNoProperty, value); }
		}

        /// <summary>
        /// 电台模式广播站号
        /// </summary>
        public static readonly PropertyInfo<int> BoradCastNOProperty = RegisterProperty<int>(c => c.BoradCastNO);
		public int BoradCastNO
		{
			get { return GetProperty(BoradCastNOProperty); }
			set { SetProperty(BoradCastNOProperty, value); }
		}

        /// <summary>
        /// 高级设置下的端口信息
        /// </summary>
        public static readonly PropertyInfo<PortInfo> AdvanceSettingProperty = RegisterProperty<PortInfo>(c => c.AdvanceSetting, RelationshipTypes.Child);

		/// <summary>
		/// Save copies PLCID and PLCName into this child's DTO before the child saves itself.
		/// </summary>
		public PortInfo AdvanceSetting
		{
			get { return GetProperty(AdvanceSettingProperty); }
			private set { SetProperty(AdvanceSettingProperty, value); }
		}

		/// <summary>
        /// IP地址
        /// </summary>
        public static readonly PropertyInfo<IPAddressInputInfo> IPAddressInputInfoProperty = RegisterProperty<IPAddressInputInfo>(c => c.IPAddressInputInfo, RelationshipTypes.Child);

		public IPAddressInputInfo IPAddressInputInfo
		{
			get { return GetProperty(IPAddressInputInfoProperty); }
			private set { SetProperty(IPAddressInputInfoProperty, value); }
		}

        /// <summary>
		/// IP端口
		/// </summary>
		public static readonly PropertyInfo<DataInfo> IPPortProperty = RegisterProperty<DataInfo>(c => c.IPPort, RelationshipTypes.Child);
		public DataInfo IPPort
		{
			get { return GetProperty(IPPortProperty); }
			private set { SetProperty(IPPortProperty, value); }
		}
        /// <summary>
        /// 是否是变量标签
        /// </summary>
        public static readonly PropertyInfo<bool> IsSupportVariableTagProperty =
            RegisterProperty<bool>(c => c.IsSupportVariableTag);

        public bool IsSupportVariableTag
        {
            get { return GetProperty(IsSupportVariableTagProperty); }
            set { SetProperty(IsSupportVariableTagProperty, value); }
        }
        /// <summary>
        /// 是否是Fl5兼容标签
        /// </summary>
        public static readonly PropertyInfo<bool> IsSupportFL5TagProperty =
            RegisterProperty<bool>(c => c.IsSupportFL5Tag);

        public bool IsSupportFL5Tag
        {
            get { return GetProperty(IsSupportFL5TagProperty); }
            set { SetProperty(IsSupportFL5TagProperty, value); }
        }

		public static readonly PropertyInfo<AccountAndPasswordInfo> AccountAndPasswordInfoProperty =
            RegisterProperty<AccountAndPasswordInfo>(c => c.AccountAndPasswordInfo);
		public AccountAndPasswordInfo AccountAndPasswordInfo
		{
			get { return GetProperty(AccountAndPasswordInfoProperty); }
			set { SetProperty(AccountAndPasswordInfoProperty, value); }
		}

		public static readonly PropertyInfo<OPCUAClientInfo> UAClientInfoProperty =
			RegisterProperty<OPCUAClientInfo>(c => c.UAClientInfo);

		public OPCUAClientInfo UAClientInfo
		{
			get { return GetProperty(UAClientInfoProperty); }
			set { SetProperty(UAClientInfoProperty, value); }
		}

        /// <summary>
        /// Assumes IPAddressInputInfo is not null. Child_Create always sets it, but after
        /// Child_Fetch it exists only if the DTO held one.
        /// </summary>
        public string IPString
        {
			get
            {
                if (IPAddressInputInfo.Type == IPAddressInputType.Fixed)
                    return IPAddressInputInfo.Fixed;
                // Any type other than Fixed falls through to the variable's abbreviation.
                return IPAddressInputInfo.Variable.Abbreviation;
            }
        }

		public string EndIPAddressString
        {
			get
            {
                // Unlike IPString, this ignores Type and always reads from the variable address.
                return IPAddressInputInfo.Variable.GetRegAbbreviation(3);
            }
        }

        /// <summary>
        /// 获取IP端口
        /// </summary>
        public string PortString
        {
			get
            {
				// For a Constant port this returns the stored text, e.g. "3000" as set in
				// Child_Create. Otherwise it returns the bound variable's abbreviation.
				if (IPPort.Type == NumberType.Constant)
					return IPPort.Constant;
				return IPPort.Variable.Abbreviation;
			}
		}

        /// <summary>
        /// 获取表格中默认站号的值
        /// </summary>
        public string DefaultStationNoString
        {
            get
            {
                // Example: with UseAddressStation false and DefaultStation 1 the grid shows "1".
                // With the flag on it shows the station address abbreviation, which may be empty.
                if (UseAddressStation == false)
                    return DefaultStation.ToString();
                return AddressOfStationNo.Abbreviation;
            }
        }

        #endregion//前台编辑数据

		/// <summary>
		/// Private so instances come only from CreateAsChild or FetchAsChild, which let CSLA run
		/// the matching Child_ methods.
		/// </summary>
		private InternetPLCInfo()
		{
		}

		public static InternetPLCInfo CreateAsChild()
		{
			// CSLA builds the object and calls Child_Create to fill in defaults.
			return DataPortal.CreateChild<InternetPLCInfo>();
		}

		#region Constructor

		protected override void Child_Create()
        {
			// Rules and authorization are suspended while defaults are assigned, so half-built
			// state is not validated.
			using (BypassPropertyChecks)
            {
				DeviceId = Guid.NewGuid();
                DefaultStation = 1;

				// The child must exist before its Variable is touched two lines below.
				IPAddressInputInfo=IPAddressInputInfo.CreateAsChild();
                IPPort = DataInfo.CreateAsChild();
                // A new entry's port starts as the constant text "3000".
                IPPort.Constant = "3000";

				IPAddressInputInfo.Variable.SysRegIsVisible=false;
                IPPort.Variable.SysRegIsVisible = false;

				// Created eagerly because the station-address rule and DefaultStationNoString read
				// Abbreviation from it without a null check.
				AddressOfStationNo = AddressInfo.CreateAsChild();

				AdvanceSetting=PortInfo.CreateAsChild();

                BoradCastNO = 1;

				AccountAndPasswordInfo=AccountAndPasswordInfo.CreateAsChild();	
			}
			// Called after every child exists, because the base CSLA Child_Create checks all
			// rules, and those rules read AddressOfStationNo.
			base.Child_Create();
        }

        #endregion//Constructor
        #region overrides

		/// <summary>
		/// The computed string properties have no backing field, so a change to a source property
		/// must also announce them. Example: setting DefaultStation raises DefaultStationNoString
		/// as well.
		/// </summary>
		protected override void OnPropertyChanged(string propertyName)
        {
			base.OnPropertyChanged(propertyName);

			// Comparison is by name, so only a replacement of the whole child reference lands
			// here, not edits made inside the child.
			if (propertyName == IPAddressInputInfoProperty.Name)
            {
                OnPropertyChanged("IPString");
                OnPropertyChanged("EndIPAddressString");
            }
			else if (propertyName == IPPortProperty.Name)
            {
                OnPropertyChanged("PortString");
            }
            else if (propertyName == AddressOfStationNoProperty.Name)
            {
                OnPropertyChanged("DefaultStationNoString");
            }
            else if (propertyName == UseAddressStationProperty.Name)
            {
                OnPropertyChanged("DefaultStationNoString");
            }
            else if (propertyName == DefaultStationProperty.Name)
            {
                OnPropertyChanged("DefaultStationNoString");
            }

		}
		/// <summary>
		/// CSLA calls this after a managed property really changes. Only a PLCID change triggers
		/// the extra rule check and the IsSelfValid and IsValid notices.
		/// </summary>
		protected override void PropertyHasChanged(IPropertyInfo property)
        {
			base.PropertyHasChanged(property);
			if (property == PLCIDProperty)  //字段变了才触发
			{
				// 检验动态规则
				BusinessRules.CheckRules(PLCIDProperty);
				OnPropertyChanged("IsSelfValid");
				OnPropertyChanged("IsValid");
			}
		}

        /// <summary>
        /// Edits inside a child do not change the parent's property, so the owning property's rules
        /// are re-run here to keep the parent's validity in step.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            if (e.ChildObject == IPAddressInputInfo)
            {
                CheckRulesAndNotifyChanged(IPAddressInputInfoProperty);
            }
            else if (e.ChildObject == IPPort)
            {
                CheckRulesAndNotifyChanged(IPPortProperty);
            }
            else if (e.ChildObject == AddressOfStationNo)
            {
                CheckRulesAndNotifyChanged(AddressOfStationNoProperty);
            }
        }

        #endregion//overrides

		/// <summary>
		/// Re-runs every rule on this object, e.g. after the alias list or related settings have
		/// changed.
		/// </summary>
		public void CheckRules()
        {
			BusinessRules.CheckRules();
		}

        /// <summary>
        /// Until RefreshDeviceAliases runs, this is empty, so the duplicate-alias check never
        /// fires.
        /// </summary>
        IEnumerable<string> AllDeviceAliases
        {
            get { return allDeviceAliases ?? Enumerable.Empty<string>(); }
        }

        /// <summary>
        /// Snapshot filled by RefreshDeviceAliases. It does not follow later edits to other devices
        /// until refreshed again.
        /// </summary>
        IEnumerable<string> allDeviceAliases;
        public void RefreshDeviceAliases(HMIProjectInfo hmi)
        {
            // Gathers aliases from Ethernet HMIs, Ethernet PLCs, internet PLCs and local ports
            // that are in use and not in HMI mode. This instance is excluded by reference so its
            // own alias is not counted as taken. Union removes duplicates, and ToArray freezes the
            // result.
            allDeviceAliases = hmi.EthernetConnectionInfo.EthernetHMIInfos
                .Select(x => x.DeviceAlias)
                .Union(hmi.EthernetConnectionInfo.EthernetPLCInfos
                    .Where(x => !ReferenceEquals(this, x))
                    .Select(x => x.DeviceAlias))
                .Union(hmi.EthernetConnectionInfo.InternetPLCInfos
                    .Where(o => !ReferenceEquals(o, this))
                    .Select(x => x.DeviceAlias))
                .Union(hmi.LocalConnectionInfo.Ports
                    .Where(x => x.IsUsed && x.Mode != ModeType.HMI)
                    .Select(x => x.DeviceAlias))
                .ToArray();
            // The alias rule depends on the new list, so it is re-checked and the alias change is
            // announced.
            CheckRulesAndNotifyChanged(DeviceAliasProperty);
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // A blank alias skips both checks. Both errors can apply at once, e.g. an alias
            // containing '#' that is also already used. Contains uses default string equality, so
            // "Pump" and "pump" count as different.
            var deviceAliasRule = new Csla.Rules.CommonRules.Lambda(DeviceAliasProperty, (c) =>
            {
                InternetPLCInfo data = (InternetPLCInfo)c.Target;
                if (!string.IsNullOrWhiteSpace(data.DeviceAlias))
                {
                    if (data.AllDeviceAliases.Contains(data.DeviceAlias))
                        c.AddErrorResult(DeviceAliasProperty,
                                         StringParser.Parse("${res:FenviDor.HMIWizard.EthernetPLCInfo.DeviceAliasHasBeenOccupied}"));
                    if (data.DeviceAlias.Contains("#"))
                    {
                        c.AddErrorResult(DeviceAliasProperty, StringParser.Parse("${res:FenviDor.Invalid.data.Do.not.aliases}"));
                    }
                }
                return;
            });
            BusinessRules.AddRule(deviceAliasRule);

            // PLCID is the only input. A null value adds a localized "cannot be empty" error.
            var plcIdRule = new Csla.Rules.CommonRules.Lambda(PLCIDProperty, (c) =>
            {
                if (((InternetPLCInfo)c.Target).PLCID == null)
                    c.AddErrorResult(PLCIDProperty, StringParser.Parse("${res:设备类型不能为空}"));
            });
            BusinessRules.AddRule(plcIdRule);

			// 开启“使用地址字段作为站号”时站号地址必填
			BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(UseAddressStationProperty, AddressOfStationNoProperty));

			// The Dependency rule above makes a change of UseAddressStation re-run this rule, so
			// the error appears or clears when the flag is toggled.
			var addressOfStationNoRule =
                new Csla.Rules.CommonRules.Lambda(AddressOfStationNoProperty, c =>
                {
					var dataInfo = (InternetPLCInfo)c.Target;
					// Reads Abbreviation without a null check on AddressOfStationNo. An empty or
					// null abbreviation fails only while the flag is on.
					if (dataInfo.UseAddressStation && string.IsNullOrEmpty(dataInfo.AddressOfStationNo.Abbreviation))
						c.AddErrorResult(AddressOfStationNoProperty, StringParser.Parse("${res:FenviDor.Components.Error.AddressIsRequired}"));
                });
            BusinessRules.AddRule(addressOfStationNoRule);
		}

		/// <summary>
		/// Needs ProjectContext for the register lookup, so it is run from OnReferenced rather than
		/// at creation.
		/// </summary>
		private void InitAddressProperties()
		{

            if (ProjectContext != null)
            {
                // Looks up the id of the local device register named "RW". The NullSafely result
                // is used as given when no local device info exists.
                var wNanRegId = ProjectContext.Services.GetRequiredService<IAddressDeviceManager>().GetLocalDeviceInfo()
                    .NullSafely(n => n.Registers.Where(x => x.Name == "RW").Select(x => x.Id).FirstOrDefault());

                // The IP variable is set up as a word address spanning four registers in that
                // register area. RefreshRegisters is called last, after all settings are in place.
                IPAddressInputInfo.Variable.AddressType = AddressType.Word;
                IPAddressInputInfo.Variable.SpecifiedRegisterId = wNanRegId;
                IPAddressInputInfo.Variable.DataTypeIsEnabled = true;
                // DataTypeIsEnabled is switched on only around this assignment and off again,
                // leaving the type W with the flag false.
                IPAddressInputInfo.Variable.DataType = DataType.W;
                IPAddressInputInfo.Variable.DataTypeIsEnabled = false;
                IPAddressInputInfo.Variable.RegCount = 4;
                IPAddressInputInfo.Variable.RefreshRegisters();

                IPPort.Variable.AddressType = AddressType.Word;
                IPPort.Variable.SpecifiedRegisterId = wNanRegId;
            }
            // These port settings run even without a project context. Only the register area
            // selection above depends on it.
            IPPort.Variable.DataTypeIsEnabled = true;
            IPPort.Variable.DataType = DataType.W;
            IPPort.Variable.DataTypeIsEnabled = false;
            IPPort.Variable.RefreshRegisters();
        }

        /// <summary>
        /// CSLA creates the object and calls Child_Fetch with the DTO. Child_Create is not run on
        /// this path.
        /// </summary>
        public static InternetPLCInfo FetchAsChild(InternetPLCInfoDto internetPLCInfoDto)
        {
            return DataPortal.FetchChild<InternetPLCInfo>(internetPLCInfoDto);
        }
		[UsedImplicitly, Obfuscation]
        private void Child_Fetch(InternetPLCInfoDto internetPLCInfoDto)
        {
            // Older DTOs (Version below 1) carry PLCID and PLCName only at the top level. They are
            // copied into the AdvanceSetting DTO before it is loaded, which changes the caller's
            // DTO, matching what Save now writes.
            if (internetPLCInfoDto == null)
                throw new ArgumentNullException("internetPLCInfoDto");
            // 兼容旧版本，跨树过渡
            if (internetPLCInfoDto.Version < 1 && internetPLCInfoDto.AdvanceSetting != null)
            {
                if (internetPLCInfoDto.PLCID != null)
                    internetPLCInfoDto.AdvanceSetting.PLCID = internetPLCInfoDto.PLCID.Value;
                internetPLCInfoDto.AdvanceSetting.PLCName = internetPLCInfoDto.PLCName;
            }

            // Values are loaded without rule checks. Each child is replaced only when the DTO
            // holds it, otherwise that child stays unset.
            using (BypassPropertyChecks)
            {
                DeviceId = internetPLCInfoDto.DeviceId;
                COMPortID = internetPLCInfoDto.COMPortID;
        	    COMPortName = internetPLCInfoDto.COMPortName;
        	    PLCID = internetPLCInfoDto.PLCID;
        	    PLCName = internetPLCInfoDto.PLCName;
                DeviceAlias = internetPLCInfoDto.DeviceAlias;
                UseBroadCast = internetPLCInfoDto.UseBroadCast;
			    DefaultStation = internetPLCInfoDto.DefaultStation;
			    UseAddressStation = internetPLCInfoDto.UseAddressStation;
				IsSupportVariableTag = internetPLCInfoDto.IsSupportVariableTag;
                IsSupportFL5Tag = internetPLCInfoDto.IsSupportFL5Tag;
                if (internetPLCInfoDto.AddressOfStationNo != null)
			        AddressOfStationNo = AddressInfo.FetchAsChild(internetPLCInfoDto.AddressOfStationNo);
                BoradCastNO = internetPLCInfoDto.BoradCastNO;
                if (internetPLCInfoDto.AdvanceSetting != null)
                    AdvanceSetting=PortInfo.FetchAsChild(internetPLCInfoDto.AdvanceSetting);
                if (internetPLCInfoDto.IPAddressInputInfo != null)
                    IPAddressInputInfo = IPAddressInputInfo.FetchAsChild(internetPLCInfoDto.IPAddressInputInfo);
                if (internetPLCInfoDto.IPPort != null)
                    IPPort = DataInfo.FetchAsChild(internetPLCInfoDto.IPPort);
                if(internetPLCInfoDto.AccountAndPasswordInfo!=null)
                    AccountAndPasswordInfo= AccountAndPasswordInfo.FetchAsChild(internetPLCInfoDto.AccountAndPasswordInfo);
                if (internetPLCInfoDto.ClientInfo != null)
					UAClientInfo = OPCUAClientInfo.FetchAsChild(internetPLCInfoDto.ClientInfo);
            }
        }

        /// <summary>
        /// Writes into the caller's DTO instead of creating a new one. Child DTOs are created only
        /// when missing and are otherwise reused and overwritten by the child's own Save.
        /// </summary>
        public void Save(InternetPLCInfoDto internetPLCInfoDto)
        {
            if (internetPLCInfoDto == null)
                throw new ArgumentNullException("internetPLCInfoDto");

			internetPLCInfoDto.DeviceId = DeviceId;
            internetPLCInfoDto.COMPortID = COMPortID;
            internetPLCInfoDto.COMPortName = COMPortName;
            internetPLCInfoDto.PLCID = PLCID;
            internetPLCInfoDto.PLCName = PLCName;
            internetPLCInfoDto.DeviceAlias = DeviceAlias;
            internetPLCInfoDto.UseBroadCast = UseBroadCast;
			internetPLCInfoDto.DefaultStation = DefaultStation;
			internetPLCInfoDto.UseAddressStation = UseAddressStation;
			internetPLCInfoDto.IsSupportVariableTag = IsSupportVariableTag;
            internetPLCInfoDto.IsSupportFL5Tag = IsSupportFL5Tag;

            // Each child section is skipped when the child is null, leaving any existing child DTO
            // as it was.
            if(AddressOfStationNo!=null)
            {
                if (internetPLCInfoDto.AddressOfStationNo == null)
                    internetPLCInfoDto.AddressOfStationNo = new AddressInfoDto();
                AddressOfStationNo.Save(internetPLCInfoDto.AddressOfStationNo);
            }
            internetPLCInfoDto.BoradCastNO = BoradCastNO;
            if(AdvanceSetting != null)
            {
                if (internetPLCInfoDto.AdvanceSetting == null)
                    internetPLCInfoDto.AdvanceSetting = new PortInfoDto();
                // Reads PLCID from the DTO just assigned above. A null PLCID leaves
                // AdvanceSetting.PLCID at its previous value, while PLCName is always copied.
                if (internetPLCInfoDto.PLCID != null)
                    internetPLCInfoDto.AdvanceSetting.PLCID = internetPLCInfoDto.PLCID.Value;
                internetPLCInfoDto.AdvanceSetting.PLCName = internetPLCInfoDto.PLCName;
                AdvanceSetting.Save(internetPLCInfoDto.AdvanceSetting);
            }
            if (IPAddressInputInfo != null)
            {
                if (internetPLCInfoDto.IPAddressInputInfo == null)
                    internetPLCInfoDto.IPAddressInputInfo = new IPAddressInputInfoDto();
                IPAddressInputInfo.Save(internetPLCInfoDto.IPAddressInputInfo);
            }
            if (IPPort != null)
            {
                if (internetPLCInfoDto.IPPort == null)
                    internetPLCInfoDto.IPPort = new DataInfoDto();
                IPPort.Save(internetPLCInfoDto.IPPort);
            }
            if (this.AccountAndPasswordInfo != null)
            {
                if (internetPLCInfoDto.AccountAndPasswordInfo == null)
                    internetPLCInfoDto.AccountAndPasswordInfo = new AccountAndPasswordInfoDto();
                AccountAndPasswordInfo.Save(internetPLCInfoDto.AccountAndPasswordInfo);
            }
			if (this.UAClientInfo != null)
			{
				if (internetPLCInfoDto.ClientInfo == null)
					internetPLCInfoDto.ClientInfo = new OPCUAClientInfoDto();
				UAClientInfo.Save(internetPLCInfoDto.ClientInfo);
			}

            // Set last. A DTO saved here has Version 1, so a later Child_Fetch skips the
            // old-format migration.
            internetPLCInfoDto.Version = 1;
        }

		/// <summary>
		/// Registers the station address as an Address reference governed by UseAddressStation,
		/// next to whatever relations the base adds.
		/// </summary>
		protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
		{
            base.InitializeReferenceRelations(referenceRelations);

            referenceRelations.Add(new ReferenceRelationInfo(AddressOfStationNoProperty, UseAddressStationProperty, ReferenceTypes.Address));
		}

		/// <summary>
		/// With UseAddressStation false, the station address is treated as not in effect. Every
		/// other property falls back to the base decision.
		/// </summary>
		public override bool IsPropertyEffective(IPropertyInfo property)
		{
			if (property == AddressOfStationNoProperty)
				return UseAddressStation;
			return base.IsPropertyEffective(property);
		}

		/// <summary>
		/// Location text comes from a localized resource string rather than from any field of this
		/// object.
		/// </summary>
		public string Location
		{
			get { return StringParser.Parse("${res:网络PLC}"); }
		}
		#region IInternetPLCModel

		/// <summary>
		/// The explicit interface members expose the children through their model interfaces
		/// without adding public members to the class.
		/// </summary>
		IIPAddressInputModel IInternetPLCModel.IPAddressInputInfo
		{
			get { return IPAddressInputInfo; }
		}

		IDataModel IInternetPLCModel.IPPort
		{
			get { return IPPort; }
		}

		IWritableAddress IInternetPLCModel.AddressOfStationNo
		{
			get { return AddressOfStationNo; }
		}

		IAccountAndPasswordModel IInternetPLCModel.AccountAndPassword
		{
			get { return AccountAndPasswordInfo; }
		}

		IOPCUAClientModel IInternetPLCModel.UAClientInfo
		{
			get { return UAClientInfo; }
		}

		#endregion

		/// <summary>
		/// Base handling runs first, then the address settings are filled in now that
		/// ProjectContext is available.
		/// </summary>
		protected override void OnReferenced(IHmiProject projectContext)
		{
			base.OnReferenced(projectContext);
			InitAddressProperties();
		}

		/// <summary>
		/// Goes through the private setter, so the new id is loaded without rule checks or dirty
		/// marking.
		/// </summary>
		public void InitDeviceId(Guid deviceId)
		{
			this.DeviceId = deviceId;
		}
	}
}

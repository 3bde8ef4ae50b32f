/*
 * Holds the editable settings of one local communication port in an HMI project as a CSLA business
 * object: serial parameters, master or slave mode, station addresses, byte orders and the attached
 * device. Ports come into being through CreateAsChild, which fills in defaults, or through
 * FetchAsChild, whose Child_Fetch first upgrades older DTO versions in place and then copies every
 * field. Save writes the fields back and stamps the current version. Business rules validate the
 * chosen device, the alias and the selected address. The alias uniqueness check relies on
 * RefreshDeviceAliases having been given the whole project, and edits inside either address child
 * are forwarded so this port's rules and change notifications run again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Reference;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using ICSharpCode.Core;
using IPropertyInfo = Csla.Core.IPropertyInfo;

namespace FenviDor.HMIWizard
{
	/// <summary>
	/// One instance per local port; it provides location text through ILocationDescriptor and the
	/// port contract through IPortModel, two of whose members are implemented explicitly below.
	/// </summary>
	[Serializable]
	public class PortInfo : XmlModelBase<PortInfo>, ILocationDescriptor, INotifyPropertyChanged, IPortModel
	{
		#region Properties

		/// <summary>
		/// Gets a new Guid on creation; on fetch it is taken from the DTO, so a port keeps its
		/// identity across save and load.
		/// </summary>
		public static readonly PropertyInfo<Guid> DeviceIdProperty =
			 RegisterProperty<Guid>(c => c.DeviceId);
		public Guid DeviceId
		{
			get { return GetProperty(DeviceIdProperty); }
			set { SetProperty(DeviceIdProperty, value); }
		}

		public static readonly PropertyInfo<int> PortIDProperty =
			 RegisterProperty<int>(c => c.PortID);
		public int PortID
		{
			get { return GetProperty(PortIDProperty); }
			set { SetProperty(PortIDProperty, value); }
		}

		public static readonly PropertyInfo<string> PortNameProperty =
			 RegisterProperty<string>(c => c.PortName);
		public string PortName
		{
			get { return GetProperty(PortNameProperty); }
			set { SetProperty(PortNameProperty, value); }
		}

		/// <summary>
		/// Read-only mirror of PortName with no registered property of its own, so
		/// PropertyHasChanged raises its change event whenever PortName changes.
		/// </summary>
		public string PortString
		{
			get { return PortName; }
		}

		/// <summary>
		/// Gates most validation: the device, alias and address rules only report errors for a used
		/// port, and changing this flag also raises the location change event.
		/// </summary>
		public static readonly PropertyInfo<bool> IsUsedProperty =
			 RegisterProperty<bool>(c => c.IsUsed);
		public bool IsUsed
		{
			get { return GetProperty(IsUsedProperty); }
			set { SetProperty(IsUsedProperty, value); }
		}



		/// <summary>
		/// Choosing Slave makes a rule overwrite DeviceAlias with a fixed resource text, and it
		/// switches which of the two address children is treated as effective.
		/// </summary>
		public static readonly PropertyInfo<ModeType> ModeProperty =
			 RegisterProperty<ModeType>(c => c.Mode);
		public ModeType Mode
		{
			get { return GetProperty(ModeProperty); }
			set { SetProperty(ModeProperty, value); }
		}

		public static readonly PropertyInfo<int> PLCIDProperty =
			 RegisterProperty<int>(c => c.PLCID);
		public int PLCID
		{
			get { return GetProperty(PLCIDProperty); }
			set { SetProperty(PLCIDProperty, value); }
		}

		public static readonly PropertyInfo<string> PLCNameProperty =
			 RegisterProperty<string>(c => c.PLCName);
		public string PLCName
		{
			get { return GetProperty(PLCNameProperty); }
			set { SetProperty(PLCNameProperty, value); }
		}

		public static readonly PropertyInfo<string> DeviceAliasProperty =
			 RegisterProperty<string>(c => c.DeviceAlias);
		public string DeviceAlias
		{
			get { return GetProperty(DeviceAliasProperty); }
			set { SetProperty(DeviceAliasProperty, value); }
		}

		/// <summary>
		/// Plain auto-property that is not registered with CSLA, so it raises no change events,
		/// takes part in no rule, and is neither copied by Child_Fetch nor written by Save.
		/// </summary>
		public string OriginDeviceAlias { get; set; }

		public static readonly PropertyInfo<bool> UseBroadCastProperty =
			 RegisterProperty<bool>(c => c.UseBroadCast);
		public bool UseBroadCast
		{
			get { return GetProperty(UseBroadCastProperty); }
			set { SetProperty(UseBroadCastProperty, value); }
		}

		public static readonly PropertyInfo<int> DefaultStationProperty =
			 RegisterProperty<int>(c => c.DefaultStation);
		public int DefaultStation
		{
			get { return GetProperty(DefaultStationProperty); }
			set { SetProperty(DefaultStationProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsSupportVariableTagProperty =
			 RegisterProperty<bool>(c => c.IsSupportVariableTag);
		public bool IsSupportVariableTag
		{
			get { return GetProperty(IsSupportVariableTagProperty); }
			set { SetProperty(IsSupportVariableTagProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsSupportFL5TagProperty =
		RegisterProperty<bool>(c => c.IsSupportFL5Tag);
		public bool IsSupportFL5Tag
		{
			get { return GetProperty(IsSupportFL5TagProperty); }
			set { SetProperty(IsSupportFL5TagProperty, value); }
		}

		public static readonly PropertyInfo<bool> UseAddressStationProperty =
			 RegisterProperty<bool>(c => c.UseAddressStation);
		public bool UseAddressStation
		{
			get { return GetProperty(UseAddressStationProperty); }
			set { SetProperty(UseAddressStationProperty, value); }
		}

		/// <summary>
		/// Registered as a child relationship, so the address object belongs to this object's
		/// graph; it is the master-side address and is only checked for a used port in master mode
		/// with UseAddressStation set.
		/// </summary>
		public static readonly PropertyInfo<AddressInfo> AddressStationProperty =
			 RegisterProperty<AddressInfo>(c => c.AddressStation, RelationshipTypes.Child);
		public AddressInfo AddressStation
		{
			get { return GetProperty(AddressStationProperty); }
			set { SetProperty(AddressStationProperty, value); }
		}

		/// <summary>
		/// Explicit IPortModel member that returns the same child object typed as IWritableAddress;
		/// ServiceAddressStation below follows the same pattern.
		/// </summary>
		IWritableAddress IPortModel.AddressStation
		{
			get { return this.AddressStation; }
		}

		public static readonly PropertyInfo<bool> UseServiceAddressStationProperty =
			 RegisterProperty<bool>(c => c.UseServiceAddressStation);
		public bool UseServiceAddressStation
		{
			get { return GetProperty(UseServiceAddressStationProperty); }
			set { SetProperty(UseServiceAddressStationProperty, value); }
		}

		/// <summary>
		/// Slave-side counterpart of AddressStation; when UseServiceAddressStation is set, its
		/// abbreviation replaces ServiceStation in SlaveDeviceNoString.
		/// </summary>
		public static readonly PropertyInfo<AddressInfo> ServiceAddressStationProperty =
			 RegisterProperty<AddressInfo>(c => c.ServiceAddressStation, RelationshipTypes.Child);
		public AddressInfo ServiceAddressStation
		{
			get { return GetProperty(ServiceAddressStationProperty); }
			set { SetProperty(ServiceAddressStationProperty, value); }
		}

		IWritableAddress IPortModel.ServiceAddressStation
		{
			get { return this.ServiceAddressStation; }
		}

		public static readonly PropertyInfo<int> ServiceStationProperty =
			 RegisterProperty<int>(c => c.ServiceStation);
		public int ServiceStation
		{
			get { return GetProperty(ServiceStationProperty); }
			set { SetProperty(ServiceStationProperty, value); }
		}

		public static readonly PropertyInfo<int> BoradCastNOProperty =
			 RegisterProperty<int>(c => c.BoradCastNO);
		public int BoradCastNO
		{
			get { return GetProperty(BoradCastNOProperty); }
			set { SetProperty(BoradCastNOProperty, value); }
		}

		public static readonly PropertyInfo<CommunicationType> WorkModeProperty =
			 RegisterProperty<CommunicationType>(c => c.WorkMode);
		public CommunicationType WorkMode
		{
			get { return GetProperty(WorkModeProperty); }
			set { SetProperty(WorkModeProperty, value); }
		}

		public static readonly PropertyInfo<int> BaudProperty =
			 RegisterProperty<int>(c => c.Baud);
		public int Baud
		{
			get { return GetProperty(BaudProperty); }
			set { SetProperty(BaudProperty, value); }
		}

		public static readonly PropertyInfo<int> DataBitsProperty =
			 RegisterProperty<int>(c => c.DataBits);
		public int DataBits
		{
			get { return GetProperty(DataBitsProperty); }
			set { SetProperty(DataBitsProperty, value); }
		}

		public static readonly PropertyInfo<int> StopBitsProperty =
			 RegisterProperty<int>(c => c.StopBits);
		public int StopBits
		{
			get { return GetProperty(StopBitsProperty); }
			set { SetProperty(StopBitsProperty, value); }
		}

		public static readonly PropertyInfo<ParityType> ParityTypeProperty =
			 RegisterProperty<ParityType>(c => c.ParityType);
		public ParityType ParityType
		{
			get { return GetProperty(ParityTypeProperty); }
			set { SetProperty(ParityTypeProperty, value); }
		}

		public static readonly PropertyInfo<int> PLCResponceTimeoutProperty =
			 RegisterProperty<int>(c => c.PLCResponceTimeout);
		public int PLCResponceTimeout
		{
			get { return GetProperty(PLCResponceTimeoutProperty); }
			set { SetProperty(PLCResponceTimeoutProperty, value); }
		}

		public static readonly PropertyInfo<int> ProtocolTimeout1Property =
			 RegisterProperty<int>(c => c.ProtocolTimeout1);
		public int ProtocolTimeout1
		{
			get { return GetProperty(ProtocolTimeout1Property); }
			set { SetProperty(ProtocolTimeout1Property, value); }
		}

		public static readonly PropertyInfo<int> ProtocolTimeout2Property =
			 RegisterProperty<int>(c => c.ProtocolTimeout2);
		public int ProtocolTimeout2
		{
			get { return GetProperty(ProtocolTimeout2Property); }
			set { SetProperty(ProtocolTimeout2Property, value); }
		}

		public static readonly PropertyInfo<int> WordsBrokeIntervalProperty =
			 RegisterProperty<int>(c => c.WordsBrokeInterval);
		public int WordsBrokeInterval
		{
			get { return GetProperty(WordsBrokeIntervalProperty); }
			set { SetProperty(WordsBrokeIntervalProperty, value); }
		}

		public static readonly PropertyInfo<int> BitsBrokeIntervalProperty =
			 RegisterProperty<int>(c => c.BitsBrokeInterval);
		public int BitsBrokeInterval
		{
			get { return GetProperty(BitsBrokeIntervalProperty); }
			set { SetProperty(BitsBrokeIntervalProperty, value); }
		}

		public static readonly PropertyInfo<int> PacketMaxBitProperty =
			 RegisterProperty<int>(c => c.PacketMaxBit);
		public int PacketMaxBit
		{
			get { return GetProperty(PacketMaxBitProperty); }
			set { SetProperty(PacketMaxBitProperty, value); }
		}

		public static readonly PropertyInfo<int> PacketMaxWordProperty =
			 RegisterProperty<int>(c => c.PacketMaxWord);
		public int PacketMaxWord
		{
			get { return GetProperty(PacketMaxWordProperty); }
			set { SetProperty(PacketMaxWordProperty, value); }
		}

		public static readonly PropertyInfo<int> CommunicationIntervalProperty =
			 RegisterProperty<int>(c => c.CommunicationInterval);
		public int CommunicationInterval
		{
			get { return GetProperty(CommunicationIntervalProperty); }
			set { SetProperty(CommunicationIntervalProperty, value); }
		}

		public static readonly PropertyInfo<int> ErrorMessgeDisplayTimeProperty =
			 RegisterProperty<int>(c => c.ErrorMessgeDisplayTime);
		public int ErrorMessgeDisplayTime
		{
			get { return GetProperty(ErrorMessgeDisplayTimeProperty); }
			set { SetProperty(ErrorMessgeDisplayTimeProperty, value); }
		}

		public static readonly PropertyInfo<int> RetryTimesProperty =
			 RegisterProperty<int>(c => c.RetryTimes);
		public int RetryTimes
		{
			get { return GetProperty(RetryTimesProperty); }
			set { SetProperty(RetryTimesProperty, value); }
		}

		public static readonly PropertyInfo<RetryType> RetryTypeProperty =
			 RegisterProperty<RetryType>(c => c.RetryType);
		public RetryType RetryType
		{
			get { return GetProperty(RetryTypeProperty); }
			set { SetProperty(RetryTypeProperty, value); }
		}

		/// <summary>
		/// New ports start with 0 for WordOrder, DWordOrder and FloatOrder, while records older
		/// than version 9 get 7 for QWordOrder and DoubleOrder when loaded.
		/// </summary>
		public static readonly PropertyInfo<int> WordOrderProperty =
			 RegisterProperty<int>(c => c.WordOrder);
		public int WordOrder
		{
			get { return GetProperty(WordOrderProperty); }
			set { SetProperty(WordOrderProperty, value); }
		}

		public static readonly PropertyInfo<int> DWordOrderProperty =
			 RegisterProperty<int>(c => c.DWordOrder);
		public int DWordOrder
		{
			get { return GetProperty(DWordOrderProperty); }
			set { SetProperty(DWordOrderProperty, value); }
		}

		public static readonly PropertyInfo<int> FloatOrderProperty =
			 RegisterProperty<int>(c => c.FloatOrder);
		public int FloatOrder
		{
			get { return GetProperty(FloatOrderProperty); }
			set { SetProperty(FloatOrderProperty, value); }
		}

		public static readonly PropertyInfo<int> QWordOrderProperty =
			RegisterProperty<int>(c => c.QWordOrder);
		public int QWordOrder
		{
			get { return GetProperty(QWordOrderProperty); }
			set { SetProperty(QWordOrderProperty, value); }
		}

		public static readonly PropertyInfo<int> DoubleOrderProperty =
			RegisterProperty<int>(c => c.DoubleOrder);
		public int DoubleOrder
		{
			get { return GetProperty(DoubleOrderProperty); }
			set { SetProperty(DoubleOrderProperty, value); }
		}

		public static readonly PropertyInfo<int> MasterStationNoProperty =
			 RegisterProperty<int>(c => c.MasterStationNo);
		/// <summary>
		/// 主站站号
		/// </summary>
		public int MasterStationNo
		{
			get { return GetProperty(MasterStationNoProperty); }
			set { SetProperty(MasterStationNoProperty, value); }
		}

		/// <summary>
		/// Nullable. Loading a record older than version 3 leaves this and RTSPA null, unless PLCID
		/// equals one particular value, in which case both become 4096.
		/// </summary>
		public static readonly PropertyInfo<int?> LTSPAProperty =
			 RegisterProperty<int?>(c => c.LTSPA);
		public int? LTSPA
		{
			get { return GetProperty(LTSPAProperty); }
			set { SetProperty(LTSPAProperty, value); }
		}

		public static readonly PropertyInfo<int?> RTSPAProperty =
			 RegisterProperty<int?>(c => c.RTSPA);
		public int? RTSPA
		{
			get { return GetProperty(RTSPAProperty); }
			set { SetProperty(RTSPAProperty, value); }
		}

		/// <summary>
		/// When this is false, Child_Fetch and Save both skip CpuConnectionType, CpuBase and
		/// CpuSlot, so those fields are not transferred in either direction.
		/// </summary>
		public static readonly PropertyInfo<bool> CpuSettingEnabledProperty =
			 RegisterProperty<bool>(c => c.CpuSettingEnabled);
		public bool CpuSettingEnabled
		{
			get { return GetProperty(CpuSettingEnabledProperty); }
			set { SetProperty(CpuSettingEnabledProperty, value); }
		}

		public static readonly PropertyInfo<CpuConnectionType> CpuConnectionTypeProperty =
			 RegisterProperty<CpuConnectionType>(c => c.CpuConnectionType);
		public CpuConnectionType CpuConnectionType
		{
			get { return GetProperty(CpuConnectionTypeProperty); }
			set { SetProperty(CpuConnectionTypeProperty, value); }
		}

		public static readonly PropertyInfo<int> CpuBaseProperty =
			 RegisterProperty<int>(c => c.CpuBase);
		public int CpuBase
		{
			get { return GetProperty(CpuBaseProperty); }
			set { SetProperty(CpuBaseProperty, value); }
		}

		public static readonly PropertyInfo<int> CpuSlotProperty =
			 RegisterProperty<int>(c => c.CpuSlot);
		public int CpuSlot
		{
			get { return GetProperty(CpuSlotProperty); }
			set { SetProperty(CpuSlotProperty, value); }
		}

		/// <summary>
		/// Stored in the DTO under the name HasBaseAddress; Child_Fetch and Save map between the
		/// two names.
		/// </summary>
		public static readonly PropertyInfo<bool> HasShiftStartAddressProperty =
			 RegisterProperty<bool>(c => c.HasShiftStartAddress);
		public bool HasShiftStartAddress
		{
			get { return GetProperty(HasShiftStartAddressProperty); }
			set { SetProperty(HasShiftStartAddressProperty, value); }
		}

		public static readonly PropertyInfo<int> BaseAddressNoProperty =
			 RegisterProperty<int>(c => c.BaseAddressNo);
		public int BaseAddressNo
		{
			get { return GetProperty(BaseAddressNoProperty); }
			set { SetProperty(BaseAddressNoProperty, value); }
		}

		public static readonly PropertyInfo<bool> UseAddrMapProperty =
			 RegisterProperty<bool>(c => c.UseAddrMap);
		/// <summary>
		/// 是否使用区域映射
		/// </summary>
		public bool UseAddrMap
		{
			get { return GetProperty(UseAddrMapProperty); }
			set { SetProperty(UseAddrMapProperty, value); }
		}
		#endregion

		/// <summary>
		/// Set only by RefreshDeviceAliases and stays 0 until then; unlike the alias snapshot, it
		/// counts entries without removing repeated aliases.
		/// </summary>
		private int allDevicesCount;

		/// <summary>
		/// Snapshot of the aliases used by the other devices in the project, taken by
		/// RefreshDeviceAliases; it is null until that call.
		/// </summary>
		private IEnumerable<string> allDeviceAliases = null;
		/// <summary>
		/// Turns the null field into an empty sequence, so the alias rule and
		/// GetNextDeviceAliasString can run before any refresh.
		/// </summary>
		private IEnumerable<string> AllDeviceAliases
		{
			get { return allDeviceAliases ?? Enumerable.Empty<string>(); }
		}

		/// <summary>
		/// For a slave port, returns ServiceStation as text (1 gives "1"), or the service address
		/// abbreviation when that address is selected; for any other mode it returns an empty
		/// string.
		/// </summary>
		public string SlaveDeviceNoString
		{
			get
			{
				if (Mode == ModeType.Slave)
				{
					if (!UseServiceAddressStation)
						return ServiceStation.ToString();
					else
						return ServiceAddressStation.Abbreviation;
				}
				else
					return string.Empty;
			}
		}

		public PortInfo()
		{
		}

		/// <summary>
		/// Goes through the CSLA data portal, which calls Child_Create below to fill in the
		/// defaults.
		/// </summary>
		public static PortInfo CreateAsChild()
		{
			return DataPortal.CreateChild<PortInfo>();
		}

		protected override void Child_Create()
		{
			// Property checks are bypassed so the defaults are assigned without rules firing on a
			// half-built object.
			using (BypassPropertyChecks)
			{
				DeviceId = Guid.NewGuid();
				// Both address children must exist before BindEvents subscribes to their events,
				// otherwise the subscription would dereference null.
				AddressStation = AddressInfo.CreateAsChild();
				ServiceAddressStation = AddressInfo.CreateAsChild();
				// Station and broadcast numbers start at 1 rather than the int default of 0.
				DefaultStation = 1;
				ServiceStation = 1;
				BoradCastNO = 1;
				BindEvents();

				//默认是西门子
				WordOrder = 0;
				DWordOrder = 0;
				FloatOrder = 0;

				MasterStationNo = 1;
			}

			base.Child_Create();
		}

		/// <summary>
		/// Child_Fetch calls this at its end, after both address children have been assigned, so
		/// their events can be hooked.
		/// </summary>
		protected override void OnFetched()
		{
			base.OnFetched();
			BindEvents();
		}

		/// <summary>
		/// Forwards any change inside an address child as a change of the matching property on this
		/// port, so that property's rules run again and bound views refresh.
		/// </summary>
		private void BindEvents()
		{
			AddressStation.PropertyChanged += new PropertyChangedEventHandler(AddressStation_PropertyChanged);
			ServiceAddressStation.PropertyChanged += new PropertyChangedEventHandler(ServiceAddressStation_PropertyChanged);
		}

		void ServiceAddressStation_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			CheckRulesAndNotifyChanged(ServiceAddressStationProperty);
		}

		void AddressStation_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			CheckRulesAndNotifyChanged(AddressStationProperty);
		}

		/// <summary>
		/// Raises change events for derived values that have no registered property: PortString
		/// from PortName, SlaveDeviceNoString from the four inputs it reads, and the location
		/// property from IsUsed.
		/// </summary>
		protected override void PropertyHasChanged(IPropertyInfo property)
		{
			base.PropertyHasChanged(property);

			if (property == PortNameProperty)
				OnPropertyChanged("PortString");

			if (property == ModeProperty
				|| property == ServiceStationProperty
				|| property == UseServiceAddressStationProperty
				|| property == ServiceAddressStationProperty
				)
				OnPropertyChanged("SlaveDeviceNoString");

			if (property == IsUsedProperty)
				OnPropertyChanged(LocationService.LocationPropertyName);
		}

		/// <summary>
		/// Re-runs every registered rule. This is needed when state the rules read has changed
		/// without a property change, such as the alias snapshot.
		/// </summary>
		public void CheckRules()
		{
			BusinessRules.CheckRules();
		}

		protected override void AddBusinessRules()
		{
			base.AddBusinessRules();

			// The address rules read the Use flags and Mode but are attached to the address
			// properties, so these dependencies make a change to a flag or to Mode re-run them.
			var rule = new Dependency(UseAddressStationProperty, AddressStationProperty);
			BusinessRules.AddRule(rule);
			rule = new Dependency(UseServiceAddressStationProperty, ServiceAddressStationProperty);
			BusinessRules.AddRule(rule);

			rule = new Dependency(ModeProperty, AddressStationProperty);
			BusinessRules.AddRule(rule);
			rule = new Dependency(ModeProperty, ServiceAddressStationProperty);
			BusinessRules.AddRule(rule);

			// A used port with PLCID 0 has no device selected, and this rule reports that as an
			// error.
			var ruleSetDevice = new Lambda(PLCIDProperty, c =>
			{
				var target = (PortInfo)c.Target;
				if (target.IsUsed && target.PLCID == 0)
				{
					c.AddErrorResult(PLCIDProperty, StringParser.Parse("${res:FenviDor.HMIWizard.PortInfo.PleaseSelectAnDevice}"));
				}
			});
			BusinessRules.AddRule(ruleSetDevice);

			// An empty alias on a used port is an error. Otherwise a used, non-slave port may not
			// reuse an alias from the snapshot; slave ports are exempt because ruleMode gives
			// every slave the same fixed alias text.
			var ruleDevcieAlias = new Lambda(DeviceAliasProperty, c =>
			{
				var target = (PortInfo)c.Target;
				if (target.IsUsed && string.IsNullOrWhiteSpace(target.DeviceAlias))
				{
					c.AddErrorResult(DeviceAliasProperty, StringParser.Parse("${res:FenviDor.HMIWizard.PortInfo.PleaseEnterDeviceAlias}"));
				}
				else if (target.IsUsed
						 && target.Mode != ModeType.Slave
						 && target.AllDeviceAliases.Contains(target.DeviceAlias)
						)
				{
					c.AddErrorResult(DeviceAliasProperty, StringParser.Parse("${res:FenviDor.HMIWizard.EthernetHMIInfo.DeviceAliasHasBeenOccupied}"));
				}

				// The '#' check applies whether or not the port is used, and its error can be
				// added on top of the ones above.
				if (target.DeviceAlias.Contains("#"))
				{
					c.AddErrorResult(DeviceAliasProperty, StringParser.Parse("${res:FenviDor.Invalid.data.Do.not.aliases}"));
				}
			});
			BusinessRules.AddRule(ruleDevcieAlias);

			// Reports an empty master address only in the same situation in which
			// IsPropertyEffective treats that address as effective.
			var ruleAddressStation = new Lambda(AddressStationProperty, c =>
			{
				var target = (PortInfo)c.Target;
				if (target.IsUsed && target.Mode == ModeType.Master && target.UseAddressStation
					&& target.AddressStation != null && target.AddressStation.IsEmpty)
					c.AddErrorResult(AddressStationProperty, StringParser.Parse("${res:FenviDor.HMIWizard.PortInfo.PleaseSelectAnAddress}"));
			});
			BusinessRules.AddRule(ruleAddressStation);

			// Slave-side twin of the rule above; it checks ServiceAddressStation under the slave
			// conditions.
			var ruleSericeAddressStation = new Lambda(ServiceAddressStationProperty, c =>
			{
				var target = (PortInfo)c.Target;
				if (target.IsUsed && target.Mode == ModeType.Slave && target.UseServiceAddressStation
					&& target.ServiceAddressStation != null && target.ServiceAddressStation.IsEmpty)
					c.AddErrorResult(ServiceAddressStationProperty, StringParser.Parse("${res:FenviDor.HMIWizard.PortInfo.PleaseSelectAnAddress}"));
			});
			BusinessRules.AddRule(ruleSericeAddressStation);

			// Runs when Mode changes; for Slave it assigns a fixed resource text to DeviceAlias,
			// and other modes leave the alias unchanged.
			var ruleMode = new Lambda(ModeProperty, c =>
			{
				var target = (PortInfo)c.Target;
				if (target.Mode == ModeType.Slave)
					target.DeviceAlias = StringParser.Parse("${res:FenviDor.HMIWizard.Service}");
			});
			BusinessRules.AddRule(ruleMode);
		}

		/// <summary>
		/// Must be called with the owning project before the uniqueness rule and
		/// GetNextDeviceAliasString give meaningful results. Union drops repeated aliases and
		/// ToArray freezes the snapshot. This port and unused local ports are left out, so this
		/// port's own alias never counts as taken.
		/// </summary>
		public void RefreshDeviceAliases(HMIProjectInfo hmi)
		{
			allDeviceAliases = hmi.EthernetConnectionInfo.EthernetHMIInfos.Select(x => x.DeviceAlias)
										 .Union(hmi.EthernetConnectionInfo.EthernetPLCInfos.Select(x => x.DeviceAlias))
										 .Union(hmi.EthernetConnectionInfo.InternetPLCInfos.Select(x => x.DeviceAlias))
										 .Union(hmi.LocalConnectionInfo.Ports.Where(x => x != this && x.IsUsed).Select(x => x.DeviceAlias))
				.ToArray();
			// Counted separately and without de-duplication; for example, two Ethernet HMIs, one
			// Ethernet PLC and one other used port give 4, even if two of them share an alias.
			allDevicesCount = hmi.EthernetConnectionInfo.EthernetHMIInfos.Count +
							  hmi.EthernetConnectionInfo.EthernetPLCInfos.Count +
							  hmi.EthernetConnectionInfo.InternetPLCInfos.Count +
							  hmi.LocalConnectionInfo.Ports.Count(x => x != this && x.IsUsed);
			// Rechecks the current alias against the new snapshot and notifies listeners.
			CheckRulesAndNotifyChanged(DeviceAliasProperty);
		}

		public int GetDeviceCount()
		{
			return allDevicesCount;
		}

		/// <summary>
		/// Null old values fall back to the current ones, so the state before the change decides
		/// whether the address update runs, and it runs before IsUsed and Mode are replaced. Each
		/// new value is assigned only when it is non-null and differs from the current one.
		/// </summary>
		public void ChangeMode(bool? oldIsUsed, ModeType? oldMode, bool? isUsed, ModeType? mode)
		{
			if ((oldIsUsed ?? IsUsed) && (oldMode ?? Mode) == ModeType.Master)
			{
				UpdateAddressesToLocalType(PLCID);
			}
			if (isUsed != null && IsUsed != isUsed)
			{
				IsUsed = isUsed.Value;
			}
			if (mode != null && Mode != mode)
			{
				Mode = mode.Value;
			}
		}

		public void CheckDeviceAliasRules()
		{
			// Runs only the rules attached to DeviceAlias, for example after other ports have
			// changed their aliases.
			BusinessRules.CheckRules(DeviceAliasProperty);
		}

		/// <summary>
		/// Proposes "Device" followed by the device count plus one; if that name is taken, it scans
		/// upward from Device1 for the first free name. Example: a count of 3 gives Device4, and if
		/// Device4, Device1 and Device2 are all taken, the result is Device3.
		/// </summary>
		public string GetNextDeviceAliasString()
		{
			string result = "Device" + (GetDeviceCount() + 1);
			if (AllDeviceAliases.Contains(result))
			{
				int increment = 1;
				// The assignment inside the condition updates result on every test, so the loop
				// ends holding the first free name.
				while (AllDeviceAliases.Contains(result = "Device" + increment))
				{
					increment++;
				}
			}
			return result;
		}

		private void UpdateAddressesToLocalType(int plcid)
		{
		}

		#region Dto

		/// <summary>
		/// Data portal call that ends in Child_Fetch with this DTO.
		/// </summary>
		public static PortInfo FetchAsChild(PortInfoDto portInfoDto)
		{
			return DataPortal.FetchChild<PortInfo>(portInfoDto);
		}

		/// <summary>
		/// 载入PortInfo
		/// </summary>
		/// <param name="portInfoDto">dto数据</param>
		[UsedImplicitly, Obfuscation]
		private void Child_Fetch(PortInfoDto portInfoDto)
		{
			if (portInfoDto == null)
				throw new ArgumentNullException("portInfoDto");

			// The upgrade steps modify the passed-in DTO itself, in ascending version order,
			// before any field is copied. Each guard fires for every record older than its step,
			// so a version 0 record passes through all of them.
			if (portInfoDto.Version < 1)
			{
				// A match on the marker word in the uppercased PLC name gives orders 1/3/3,
				// otherwise 0/0/0. The version 7 step later inverts both, so the first case ends
				// as 0/0/0 and the second as 1/3/3.
				if (portInfoDto.PLCName.ToUpper().Contains("SIEMENS"))
				{
					portInfoDto.WordOrder = 1;
					portInfoDto.DWordOrder = 3;
					portInfoDto.FloatOrder = 3;
				}
				else
				{
					portInfoDto.WordOrder = 0;
					portInfoDto.DWordOrder = 0;
					portInfoDto.FloatOrder = 0;
				}
			}

			if (portInfoDto.Version < 2)
			{
				portInfoDto.MasterStationNo = 1;
			}

			if (portInfoDto.Version < 3)
			{
				if (portInfoDto.PLCID == 451)
				{
					portInfoDto.LTSPA = 4096;
					portInfoDto.RTSPA = 4096;
				}
				else
				{
					portInfoDto.LTSPA = null;
					portInfoDto.RTSPA = null;
				}
			}
			if (portInfoDto.Version < 4)
			{
				if (portInfoDto.PLCID == 454)
				{
					portInfoDto.CpuSettingEnabled = true;
					portInfoDto.CpuConnectionType = CpuConnectionTypeDto.BackPlane;
					portInfoDto.CpuBase = 0;
					portInfoDto.CpuSlot = 1;
				}
				else
				{
					portInfoDto.CpuSettingEnabled = false;
				}
			}

			// Uses <= 5, so version 6 records keep their stored base address values while still
			// receiving the version 7 order inversion.
			if (portInfoDto.Version <= 5)
			{
				if (portInfoDto.PLCID == 5 || portInfoDto.PLCID == 4 || portInfoDto.PLCID == 50 || portInfoDto.PLCID == 400 || portInfoDto.PLCID == 415)
				{
					portInfoDto.HasBaseAddress = true;
					portInfoDto.BaseAddressNo = 1;
				}
				else
				{
					portInfoDto.HasBaseAddress = false;
					portInfoDto.BaseAddressNo = 0;
				}
			}
			// Mirrors each order within its range: WordOrder 0 becomes 1, DWordOrder 1 becomes 2,
			// and FloatOrder 3 becomes 0.
			if (portInfoDto.Version < 7)
			{
				portInfoDto.WordOrder = 1 - portInfoDto.WordOrder;
				portInfoDto.DWordOrder = 3 - portInfoDto.DWordOrder;
				portInfoDto.FloatOrder = 3 - portInfoDto.FloatOrder;
			}

			if (portInfoDto.Version < 9)
			{
				portInfoDto.QWordOrder = 7;
				portInfoDto.DoubleOrder = 7;
			}
			// Copying with checks bypassed avoids firing rules for each field while the object is
			// only partly filled.
			using (BypassPropertyChecks)
			{
				DeviceId = portInfoDto.DeviceId;
				PortID = portInfoDto.PortID;
				PortName = portInfoDto.PortName;
				IsSupportVariableTag = portInfoDto.IsSupportVariableTag;
				IsSupportFL5Tag = portInfoDto.IsSupportFL5Tag;
				IsUsed = portInfoDto.IsUsed;
				Mode = portInfoDto.Mode.FromDto();
				PLCID = portInfoDto.PLCID;
				PLCName = portInfoDto.PLCName;
				DeviceAlias = portInfoDto.DeviceAlias;
				UseBroadCast = portInfoDto.UseBroadCast;
				DefaultStation = portInfoDto.DefaultStation;
				UseAddressStation = portInfoDto.UseAddressStation;
				// When the dto has no address, an empty one is created, as Child_Create does.
				if (portInfoDto.AddressStation != null)
				{
					AddressStation = AddressInfo.FetchAsChild(portInfoDto.AddressStation);
				}
				else
				{
					AddressStation = AddressInfo.CreateAsChild();
				}
				UseServiceAddressStation = portInfoDto.UseServiceAddressStation;
				if (portInfoDto.ServiceAddressStation != null)
				{
					ServiceAddressStation = AddressInfo.FetchAsChild(portInfoDto.ServiceAddressStation);
				}
				else
				{
					ServiceAddressStation = AddressInfo.CreateAsChild();
				}
				ServiceStation = portInfoDto.ServiceStation;
				BoradCastNO = portInfoDto.BoradCastNO;
				WorkMode = portInfoDto.WorkMode.FromDto();
				Baud = portInfoDto.Baud;
				DataBits = portInfoDto.DataBits;
				StopBits = portInfoDto.StopBits;
				ParityType = portInfoDto.ParityType.FromDto();
				PLCResponceTimeout = portInfoDto.PLCResponceTimeout;
				ProtocolTimeout1 = portInfoDto.ProtocolTimeout1;
				ProtocolTimeout2 = portInfoDto.ProtocolTimeout2;
				WordsBrokeInterval = portInfoDto.WordsBrokeInterval;
				BitsBrokeInterval = portInfoDto.BitsBrokeInterval;
				PacketMaxBit = portInfoDto.PacketMaxBit;
				PacketMaxWord = portInfoDto.PacketMaxWord;
				CommunicationInterval = portInfoDto.CommunicationInterval;
				ErrorMessgeDisplayTime = portInfoDto.ErrorMessgeDisplayTime;
				RetryTimes = portInfoDto.RetryTimes;
				RetryType = portInfoDto.RetryType.FromDto();
				WordOrder = portInfoDto.WordOrder;
				DWordOrder = portInfoDto.DWordOrder;
				FloatOrder = portInfoDto.FloatOrder;
				QWordOrder = portInfoDto.QWordOrder;
				DoubleOrder = portInfoDto.DoubleOrder;
				MasterStationNo = portInfoDto.MasterStationNo;
				LTSPA = portInfoDto.LTSPA;
				RTSPA = portInfoDto.RTSPA;
				CpuSettingEnabled = portInfoDto.CpuSettingEnabled;
				// CPU fields are read only when the setting is enabled, so a disabled record
				// leaves them unset on this object.
				if (portInfoDto.CpuSettingEnabled)
				{
					CpuConnectionType = portInfoDto.CpuConnectionType.FromDto();
					CpuBase = portInfoDto.CpuBase;
					CpuSlot = portInfoDto.CpuSlot;
				}
				HasShiftStartAddress = portInfoDto.HasBaseAddress;
				BaseAddressNo = portInfoDto.BaseAddressNo;
				UseAddrMap = portInfoDto.UseAddrMap;
			}
			OnFetched();
		}

		/// <summary>
		/// Writes every persisted field into the given DTO, creating address DTOs when they are
		/// missing, and stamps version 9 so that a later load skips all upgrade steps.
		/// </summary>
		public void Save(PortInfoDto portInfoDto)
		{
			if (portInfoDto == null)
				throw new ArgumentNullException("portInfoDto");

			portInfoDto.DeviceId = DeviceId;
			portInfoDto.PortID = PortID;
			portInfoDto.PortName = PortName;
			portInfoDto.IsSupportVariableTag = IsSupportVariableTag;
			portInfoDto.IsSupportFL5Tag = IsSupportFL5Tag;
			portInfoDto.IsUsed = IsUsed;
			portInfoDto.Mode = Mode.ToDto();
			portInfoDto.PLCID = PLCID;
			portInfoDto.PLCName = PLCName;
			portInfoDto.DeviceAlias = DeviceAlias;
			portInfoDto.UseBroadCast = UseBroadCast;
			portInfoDto.DefaultStation = DefaultStation;
			portInfoDto.UseAddressStation = UseAddressStation;

			// A null address child leaves the DTO's existing address untouched rather than
			// clearing it.
			if (AddressStation != null)
			{
				if (portInfoDto.AddressStation == null)
					portInfoDto.AddressStation = new AddressInfoDto();

				AddressStation.Save(portInfoDto.AddressStation);
			}

			portInfoDto.UseServiceAddressStation = UseServiceAddressStation;

			if (ServiceAddressStation != null)
			{
				if (portInfoDto.ServiceAddressStation == null)
					portInfoDto.ServiceAddressStation = new AddressInfoDto();

				ServiceAddressStation.Save(portInfoDto.ServiceAddressStation);
			}

			portInfoDto.ServiceStation = ServiceStation;
			portInfoDto.BoradCastNO = BoradCastNO;
			portInfoDto.WorkMode = WorkMode.ToDto();
			portInfoDto.Baud = Baud;
			portInfoDto.DataBits = DataBits;
			portInfoDto.StopBits = StopBits;
			portInfoDto.ParityType = ParityType.ToDto();
			portInfoDto.PLCResponceTimeout = PLCResponceTimeout;
			portInfoDto.ProtocolTimeout1 = ProtocolTimeout1;
			portInfoDto.ProtocolTimeout2 = ProtocolTimeout2;
			portInfoDto.WordsBrokeInterval = WordsBrokeInterval;
			portInfoDto.BitsBrokeInterval = BitsBrokeInterval;
			portInfoDto.PacketMaxBit = PacketMaxBit;
			portInfoDto.PacketMaxWord = PacketMaxWord;
			portInfoDto.CommunicationInterval = CommunicationInterval;
			portInfoDto.ErrorMessgeDisplayTime = ErrorMessgeDisplayTime;
			portInfoDto.RetryTimes = RetryTimes;
			portInfoDto.RetryType = RetryType.ToDto();
			portInfoDto.WordOrder = WordOrder;
			portInfoDto.DWordOrder = DWordOrder;
			portInfoDto.FloatOrder = FloatOrder;
			portInfoDto.QWordOrder = QWordOrder;
			portInfoDto.DoubleOrder = DoubleOrder;
			portInfoDto.MasterStationNo = MasterStationNo;
			portInfoDto.LTSPA = LTSPA;
			portInfoDto.RTSPA = RTSPA;
			portInfoDto.CpuSettingEnabled = CpuSettingEnabled;
			if (CpuSettingEnabled)
			{
				portInfoDto.CpuConnectionType = CpuConnectionType.ToDto();
				portInfoDto.CpuBase = CpuBase;
				portInfoDto.CpuSlot = CpuSlot;
			}

			portInfoDto.BaseAddressNo = BaseAddressNo;
			portInfoDto.HasBaseAddress = HasShiftStartAddress;
			portInfoDto.UseAddrMap = UseAddrMap;
			// Must match the highest version the loader upgrades to; a lower stamp would make
			// Child_Fetch reapply steps such as the order inversion on the next load.
			portInfoDto.Version = 9;
		}
		#endregion

		/// <summary>
		/// Registers both address children as address references, each listed together with the
		/// properties whose changes affect it.
		/// </summary>
		protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
		{
			base.InitializeReferenceRelations(referenceRelations);
			referenceRelations.Add(new ReferenceRelationInfo(AddressStationProperty, new IPropertyInfo[] { UseAddressStationProperty, ModeProperty, IsUsedProperty }, ReferenceTypes.Address));
			referenceRelations.Add(new ReferenceRelationInfo(ServiceAddressStationProperty, new IPropertyInfo[] { UseAddressStationProperty, ModeProperty, IsUsedProperty }, ReferenceTypes.Address));
		}

		/// <summary>
		/// An address counts only for a used port in its own mode with its flag set; for example, a
		/// slave port's AddressStation is not effective even when it holds a value.
		/// </summary>
		public override bool IsPropertyEffective(IPropertyInfo property)
		{
			if (property == AddressStationProperty)
				return IsUsed && Mode == ModeType.Master && UseAddressStation;
			else if (property == ServiceAddressStationProperty)
				return IsUsed && Mode == ModeType.Slave && UseServiceAddressStation;
			return base.IsPropertyEffective(property);
		}

		#region ILocationDescriptor members
		/// <summary>
		/// Returns the same fixed localized text for every local port, whatever the port's state.
		/// </summary>
		public string Location
		{
			get
			{
				return StringParser.Parse("${res:本地端口}");
			}
		}
		#endregion
	}
}

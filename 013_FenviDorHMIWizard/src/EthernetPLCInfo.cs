/*
 * Holds one Ethernet PLC connection entry as a CSLA child business object: where the IP address
 * and port come from, the station number, the device alias and extra port settings. New entries
 * get defaults in Child_Create, and stored ones are rebuilt from an EthernetPLCInfoDto by
 * FetchAsChild; Save writes every field back into a DTO. Display strings such as IPString and
 * PortString are derived from whichever children the HMIAddressSource selects. OnPropertyChanged
 * and OnChildChanged re-raise notices for those strings. The business rules check the station
 * number, the station address and alias uniqueness, and the alias list comes from
 * RefreshDeviceAliases. Once a project context is attached, OnReferenced ties the address
 * variables to the local device's registers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ContinuousLinq;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Obdetor.Commons;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetPLC;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using ICSharpCode.Core;
using Torvoto.Annotations;

namespace FenviDor.HMIWizard
{
    [Serializable]
    public class EthernetPLCInfo : XmlModelBase<EthernetPLCInfo>, ILocationDescriptor, IEthernetPLCModel
    {
        #region Property

        /// <summary>
        /// Child registrations mark these values as CSLA child objects, so their edits bubble up
        /// through OnChildChanged and take part in the parent's validity and dirty state.
        /// </summary>
        public static readonly PropertyInfo<IPAddressInputInfo> IPAddressInputInfoProperty = RegisterProperty<IPAddressInputInfo>(c => c.IPAddressInputInfo, RelationshipTypes.Child);
        public static readonly PropertyInfo<DataInfo> IPPortProperty = RegisterProperty<DataInfo>(c => c.IPPort, RelationshipTypes.Child);

        public static readonly PropertyInfo<DataInfo> FlexLINKInfoProperty = RegisterProperty<DataInfo>(c => c.FlexLINKInfo, RelationshipTypes.Child);


        public static readonly PropertyInfo<DataInfo> FlexLINKPortProperty = RegisterProperty<DataInfo>(c => c.FlexLINKPort, RelationshipTypes.Child);



        public static readonly PropertyInfo<PortInfo> AdvanceSettingProperty = RegisterProperty<PortInfo>(c => c.AdvanceSetting, RelationshipTypes.Child);


        /// <summary>
        /// The remaining scalar properties are plain values that Save and Child_Fetch copy one to
        /// one to and from the DTO.
        /// </summary>
        public static readonly PropertyInfo<Guid> DeviceIdProperty = RegisterProperty<Guid>(c => c.DeviceId);
        public static readonly PropertyInfo<int> COMPortIDProperty = RegisterProperty<int>(c => c.COMPortID);
        public static readonly PropertyInfo<string> COMPortNameProperty = RegisterProperty<string>(c => c.COMPortName);
        public static readonly PropertyInfo<int> PLCIDProperty = RegisterProperty<int>(c => c.PLCID);
        public static readonly PropertyInfo<string> PLCNameProperty = RegisterProperty<string>(c => c.PLCName);
        public static readonly PropertyInfo<string> DeviceAliasProperty = RegisterProperty<string>(c => c.DeviceAlias);
        public static readonly PropertyInfo<bool> UseBroadCastProperty = RegisterProperty<bool>(c => c.UseBroadCast);
        public static readonly PropertyInfo<int> DefaultStationProperty = RegisterProperty<int>(c => c.DefaultStation);
        public static readonly PropertyInfo<bool> UseAddressStationProperty = RegisterProperty<bool>(c => c.UseAddressStation);
        /// <summary>
        /// Only this child and the four DataInfo children are matched in OnChildChanged, so a
        /// change inside AdvanceSetting triggers no re-check here.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> AddressOfStationNoProperty = RegisterProperty<AddressInfo>(c => c.AddressOfStationNo, RelationshipTypes.Child);
        public static readonly PropertyInfo<int> BoradCastNOProperty = RegisterProperty<int>(c => c.BoradCastNO);
        public static readonly PropertyInfo<HMIAddressSources> HMIAddressSourceProperty = RegisterProperty<HMIAddressSources>(c => c.HMIAddressSource);

        public IPAddressInputInfo IPAddressInputInfo
        {
            get { return GetProperty(IPAddressInputInfoProperty); }
            private set { SetProperty(IPAddressInputInfoProperty, value); }
        }

        public DataInfo IPPort
        {
            get { return GetProperty(IPPortProperty); }
            private set { SetProperty(IPPortProperty, value); }
        }

        public DataInfo FlexLINKInfo
        {
            get { return GetProperty(FlexLINKInfoProperty); }
            private set { SetProperty(FlexLINKInfoProperty, value); }
        }

        public DataInfo FlexLINKPort
        {
            get { return GetProperty(FlexLINKPortProperty); }
            private set { SetProperty(FlexLINKPortProperty, value); }
        }




        public PortInfo AdvanceSetting
        {
            get { return GetProperty(AdvanceSettingProperty); }
            // Unlike the other child properties this setter is public, so callers can swap the
            // whole port settings object.
            set { SetProperty(AdvanceSettingProperty, value); }
        }

        public Guid DeviceId
        {
            get { return GetProperty(DeviceIdProperty); }
            // LoadProperty stores the id without running rules or raising a change notice, which
            // Child_Create, Child_Fetch and InitDeviceId rely on.
            private set { LoadProperty(DeviceIdProperty, value); }
        }

        public int COMPortID
        {
            get { return GetProperty(COMPortIDProperty); }
            set { SetProperty(COMPortIDProperty, value); }
        }

        public string COMPortName
        {
            get { return GetProperty(COMPortNameProperty); }
            set { SetProperty(COMPortNameProperty, value); }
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

        public string DeviceAlias
        {
            get { return GetProperty(DeviceAliasProperty); }
            set { SetProperty(DeviceAliasProperty, value); }
        }

        /// <summary>
        /// Plain auto-property outside CSLA's property store: it is not tracked, validated or
        /// written by Save or Child_Fetch.
        /// </summary>
        public string OriginDeviceAlias
        {
            get;
            set;
        }

        public bool UseBroadCast
        {
            get { return GetProperty(UseBroadCastProperty); }
            set { SetProperty(UseBroadCastProperty, value); }
        }

        public int DefaultStation
        {
            get { return GetProperty(DefaultStationProperty); }
            set { SetProperty(DefaultStationProperty, value); }
        }

        public bool UseAddressStation
        {
            get { return GetProperty(UseAddressStationProperty); }
            set { SetProperty(UseAddressStationProperty, value); }
        }

        public AddressInfo AddressOfStationNo
        {
            get { return GetProperty(AddressOfStationNoProperty); }
            private set { SetProperty(AddressOfStationNoProperty, value); }
        }

        /// <summary>
        /// Explicit interface view that hands out the same AddressInfo child as the writable
        /// address type the interface expects.
        /// </summary>
        FenviDor.Hmi.Address.IWritableAddress IEthernetPLCModel.AddressOfStationNo
        {
            get { return AddressOfStationNo; }
        }

        public int BoradCastNO
        {
            get { return GetProperty(BoradCastNOProperty); }
            set { SetProperty(BoradCastNOProperty, value); }
        }

        public HMIAddressSources HMIAddressSource
        {
            get { return GetProperty(HMIAddressSourceProperty); }
            set { SetProperty(HMIAddressSourceProperty, value); }
        }

        /// <summary>
        /// Chooses the source by UseAddressStation: the station address's abbreviation when it is
        /// set, otherwise DefaultStation in invariant culture, so a DefaultStation of 1 yields "1"
        /// whatever the UI locale.
        /// </summary>
        public string DefaultStationNoString
        {
            get
            {
                if (UseAddressStation)
                {
                    return AddressOfStationNo.NullSafely(x => x.Abbreviation);
                }
                return DefaultStation.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Two-level choice: the IP source gives the fixed text or the variable's abbreviation by
        /// the input type; any other source falls back to FlexLINKInfo's constant or variable
        /// abbreviation. With HMIAddressSource IP and a Fixed type, the result is the Fixed string
        /// exactly as entered.
        /// </summary>
        public string IPString
        {
            get
            {
                if (HMIAddressSource == HMIAddressSources.IP)
                {
                    if (IPAddressInputInfo.Type == IPAddressInputType.Fixed)
                    {
                        return IPAddressInputInfo.Fixed;
                    }
                    return IPAddressInputInfo.Variable.Abbreviation;
                }
                if (FlexLINKInfo.Type == NumberType.Constant)
                {
                    return FlexLINKInfo.Constant;
                }
                return FlexLINKInfo.Variable.Abbreviation;
            }
        }

        public string EndIPAddressString
        {
            // Always reads the IP address variable with register argument 3, whatever
            // HMIAddressSource is; UpdateAddressConstraints gives that variable a RegCount of 4.
            get { return IPAddressInputInfo.Variable.GetRegAbbreviation(3u); }
        }

        /// <summary>
        /// Mirrors IPString: IPPort when the source is IP, FlexLINKPort otherwise, each returning
        /// its constant text or its variable's abbreviation by NumberType.
        /// </summary>
        public string PortString
        {
            get
            {
                if (HMIAddressSource == HMIAddressSources.IP)
                {
                    if (IPPort.Type == NumberType.Constant)
                    {
                        return IPPort.Constant;
                    }
                    return IPPort.Variable.Abbreviation;
                }
                if (FlexLINKPort.Type == NumberType.Constant)
                {
                    return FlexLINKPort.Constant;
                }
                return FlexLINKPort.Variable.Abbreviation;
            }
        }

        /// <summary>
        /// Unlike IPString this ignores HMIAddressSource and always reports FlexLINKInfo, testing
        /// for Variable first and treating every other type as a constant.
        /// </summary>
        public string FlexLINKString
        {
            get
            {
                if (FlexLINKInfo.Type == NumberType.Variable)
                {
                    return FlexLINKInfo.Variable.Abbreviation;
                }
                return FlexLINKInfo.Constant;
            }
        }

        public static EthernetPLCInfo CreateAsChild()
        {
            // Runs Child_Create through the data portal so the defaults and children exist before
            // the caller sees the object.
            return DataPortal.CreateChild<EthernetPLCInfo>();
        }


        #endregion Property

        /// <summary>Called by Csla.Core.BusinessBase.PropertyHasChanged() to indicate that a property value has changed.</summary>
        /// <param name="propertyName">The name of the property that has changed.</param>
        protected override void OnPropertyChanged(string propertyName)
        {
            // The base call comes first so the original notice is raised before the derived string
            // properties are re-announced.
            base.OnPropertyChanged(propertyName);
            // Switching the address source toggles the Enable flags so that only the chosen pair
            // (IP address and port, or FlexLINK info and port) stays editable, then refreshes
            // every string built from that choice.
            if (propertyName == HMIAddressSourceProperty.Name)
            {
                IPAddressInputInfo.IsEnable = HMIAddressSource == HMIAddressSources.IP;
                IPPort.Enable = HMIAddressSource == HMIAddressSources.IP;
                FlexLINKInfo.Enable = HMIAddressSource == HMIAddressSources.FlexLink;
                FlexLINKPort.Enable = HMIAddressSource == HMIAddressSources.FlexLink;

                // These derived names match none of the registered property names tested here, so
                // the nested calls fall through every branch and do not recurse further.
                OnPropertyChanged("IPString");
                OnPropertyChanged("PortString");
                OnPropertyChanged("FlexLINKString");
            }
            else if (propertyName == UseAddressStationProperty.Name)
            {
                // Each of the three station inputs feeds DefaultStationNoString, so each one
                // re-announces it.
                OnPropertyChanged("DefaultStationNoString");
            }
            else if (propertyName == DefaultStationProperty.Name)
            {
                OnPropertyChanged("DefaultStationNoString");
            }
            else if (propertyName == AddressOfStationNoProperty.Name)
            {
                OnPropertyChanged("DefaultStationNoString");
            }
            else if (propertyName == IPAddressInputInfoProperty.Name)
            {
                // EndIPAddressString also reads the IP address child, so it is refreshed together
                // with IPString.
                OnPropertyChanged("IPString");
                OnPropertyChanged("EndIPAddressString");

            }
            else if (propertyName == FlexLINKInfoProperty.Name)
            {
                OnPropertyChanged("IPString");
                OnPropertyChanged("FlexLINKString");
            }
            else if (propertyName == IPPortProperty.Name)
            {
                OnPropertyChanged("PortString");
            }
            else if (propertyName == FlexLINKPortProperty.Name)
            {
                // Also raises FlexLINKString, although that getter reads only FlexLINKInfo.
                OnPropertyChanged("PortString");
                OnPropertyChanged("FlexLINKString");
            }
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // Identifies the changed child by reference and re-checks the property that holds it,
            // so edits made inside a child re-run this object's rules for that property; an
            // unmatched child, such as AdvanceSetting, gets only the base handling.
            base.OnChildChanged(e);

            if (e.ChildObject == IPAddressInputInfo)
            {
                CheckRulesAndNotifyChanged(IPAddressInputInfoProperty);
            }
            else if (e.ChildObject == IPPort)
            {
                CheckRulesAndNotifyChanged(IPPortProperty);
            }
            else if (e.ChildObject == FlexLINKInfo)
            {
                CheckRulesAndNotifyChanged(FlexLINKInfoProperty);
            }
            else if (e.ChildObject == FlexLINKPort)
            {
                CheckRulesAndNotifyChanged(FlexLINKPortProperty);
            }
            else if (e.ChildObject == AddressOfStationNo)
            {
                CheckRulesAndNotifyChanged(AddressOfStationNoProperty);
            }
        }

        /// <summary>
        /// Private so that instances come only from the data portal, through CreateAsChild or
        /// FetchAsChild.
        /// </summary>
        private EthernetPLCInfo()
        {
        }

        #region Update Address Constraints

        /// <summary>
        /// Binds the four address variables to the current project's local device. Without a
        /// ProjectContext the register binding is skipped, but the closing lines still run, so the
        /// data type lock on FlexLINKPort and the hidden system registers for the other three
        /// variables apply in both cases.
        /// </summary>
        public void UpdateAddressConstraints()
        {
            if (ProjectContext != null)
            {
                // GetRequiredService is used here, so a project that lacks IAddressDeviceManager
                // fails at this call rather than continuing without a device.
                var localDeviceInfo = ProjectContext.Services.GetRequiredService<IAddressDeviceManager>().GetLocalDeviceInfo();

                // Picks the id of the first register named "RW" on the local device, and every
                // variable is restricted to that register.
                uint? specifiedRegisterId = localDeviceInfo.NullSafely(n => n.Registers.Where(x => x.Name == "RW") // 以太网PLC通讯采用RW程序区
                .Select(x => x.Id).FirstOrDefault());
                IPAddressInputInfo.Variable.LocalDeviceInfo = localDeviceInfo;
                IPAddressInputInfo.Variable.SpecifiedRegisterId = specifiedRegisterId;
                IPAddressInputInfo.Variable.DataTypeIsEnabled = false;

                // The IP address variable spans four registers, unlike the other variables, and
                // the count is set before RefreshRegisters rebuilds its register list.
                IPAddressInputInfo.Variable.RegCount = 4;
                IPAddressInputInfo.Variable.RefreshRegisters();

                IPPort.Variable.LocalDeviceInfo = localDeviceInfo;
                IPPort.Variable.SpecifiedRegisterId = specifiedRegisterId;
                IPPort.Variable.DataTypeIsEnabled = false;
                // The abbreviations are recomputed after the device and register change, so the
                // displayed addresses match the new constraints.
                IPPort.Variable.UpdateAbbreviation();
                IPPort.Variable.RefreshRegisters();

                FlexLINKInfo.Variable.LocalDeviceInfo = localDeviceInfo;
                FlexLINKInfo.Variable.SpecifiedRegisterId = specifiedRegisterId;
                FlexLINKInfo.Variable.DataTypeIsEnabled = false;
                FlexLINKInfo.Variable.UpdateAbbreviation();
                FlexLINKInfo.Variable.RefreshRegisters();


                FlexLINKPort.Variable.LocalDeviceInfo = localDeviceInfo;
                FlexLINKPort.Variable.SpecifiedRegisterId = specifiedRegisterId;
            }

            FlexLINKPort.Variable.DataTypeIsEnabled = false;
            FlexLINKPort.Variable.UpdateAbbreviation();
            IPAddressInputInfo.Variable.SysRegIsVisible = false;
            IPPort.Variable.SysRegIsVisible = false;
            FlexLINKInfo.Variable.SysRegIsVisible = false;
        }

        #endregion

        #region Constructor

        protected override void Child_Create()
        {
            // Bypassing property checks lets the defaults be set without running rules on each
            // assignment; base.Child_Create then runs after the block, once every child exists.
            using (BypassPropertyChecks)
            {
                // Each new entry gets a fresh unique device id, and DefaultStation starts at 1,
                // inside the 0 to 255 range the station rule accepts.
                DeviceId = Guid.NewGuid();

                DefaultStation = 1;

                // The right-hand side calls the IPAddressInputInfo type's static factory, not the
                // property, so the child is created before its fields are filled.
                IPAddressInputInfo = IPAddressInputInfo.CreateAsChild();
                IPAddressInputInfo.Fixed = "192.168.0.1";
                // Each variable gets a data type and word addressing up front;
                // UpdateAddressConstraints later locks the data type by setting DataTypeIsEnabled
                // to false.
                IPAddressInputInfo.Variable.DataType = DataType.Bool8;
                IPAddressInputInfo.Variable.AddressType = FenviDor.Hmi.Address.AddressType.Word;

                IPPort = DataInfo.CreateAsChild();
                IPPort.Constant = "3000";
                IPPort.Variable.DataType = DataType.Bool8;
                IPPort.Variable.AddressType = FenviDor.Hmi.Address.AddressType.Word;

                FlexLINKInfo = DataInfo.CreateAsChild();
                FlexLINKInfo.Constant = "1";
                FlexLINKInfo.Variable.DataType = DataType.Int32;
                FlexLINKInfo.Variable.AddressType = FenviDor.Hmi.Address.AddressType.Word;

                FlexLINKPort = DataInfo.CreateAsChild();
                FlexLINKPort.Constant = "3000";
                FlexLINKPort.Variable.DataType = DataType.Bool8;
                FlexLINKPort.Variable.AddressType = FenviDor.Hmi.Address.AddressType.Word;

                AddressOfStationNo = AddressInfo.CreateAsChild();

                // IP is the default address source, so a new entry reads its IP string and port
                // from IPAddressInputInfo and IPPort.
                HMIAddressSource = HMIAddressSources.IP;

                AdvanceSetting = PortInfo.CreateAsChild();
            }
            base.Child_Create();
        }

        #endregion

        #region Business Rules

        /// <summary>
        /// Public entry point for outside callers to re-run every rule on demand, for example after
        /// changes made elsewhere in the project.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        /// <summary>
        /// Snapshot of the aliases used by other devices, filled only by RefreshDeviceAliases;
        /// until then AllDeviceAliases is empty and the duplicate-alias rule never fires.
        /// </summary>
        private IEnumerable<string> allDeviceAliases;

        private IEnumerable<string> AllDeviceAliases
        {
            get { return allDeviceAliases ?? Enumerable.Empty<string>(); }
        }

        /// <summary>
        /// Gathers the aliases of the HMI devices, the other Ethernet PLCs (this instance is left
        /// out by reference, so it never clashes with itself), the internet PLCs, and the local
        /// ports that are in use and not in serial mode. Union removes duplicates, ToArray freezes
        /// the result, and the alias rule is then re-run against it.
        /// </summary>
        public void RefreshDeviceAliases(HMIProjectInfo hmi)
        {
            allDeviceAliases = hmi.EthernetConnectionInfo.EthernetHMIInfos.Select(x => x.DeviceAlias) // 触摸屏
                .Union(hmi.EthernetConnectionInfo.EthernetPLCInfos.Where(x => !ReferenceEquals(this, x)).Select(x => x.DeviceAlias)) // 远程PLC
                .Union(hmi.EthernetConnectionInfo.InternetPLCInfos.Select(x => x.DeviceAlias)) // 网络PLC
                .Union(hmi.LocalConnectionInfo.Ports.Where(x => @x.IsUsed && !(x.Mode == ModeType.Serial)).Select(x => x.DeviceAlias)) // 本体以太网
                .ToArray();

            CheckRulesAndNotifyChanged(DeviceAliasProperty);
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // Dependencies re-run the rules of AddressOfStationNo and DefaultStation whenever
            // UseAddressStation changes, because both validity checks depend on that flag.
            var useAddressStationAddressOfStation = new Dependency(UseAddressStationProperty, AddressOfStationNoProperty);
            var useAddressStationDefaultStation = new Dependency(UseAddressStationProperty, DefaultStationProperty);

            BusinessRules.AddRule(useAddressStationDefaultStation);
            BusinessRules.AddRule(useAddressStationAddressOfStation);

            // The station range check applies only while the station number is typed in: values
            // from 0 to 255 pass, so 255 is accepted and 256 or -1 reports an error.
            var isError = new Lambda(DefaultStationProperty, c =>
            {
                var target = (EthernetPLCInfo)c.Target;
                if (!target.UseAddressStation)
                {
                    if (target.DefaultStation < 0 || target.DefaultStation > 255)
                    {
                        c.AddErrorResult(DefaultStationProperty, StringParser.Parse("${res:FenviDor.HMIWizard.EthernetPLCInfo.EnterValueIsError}"));
                    }
                }
            });
            BusinessRules.AddRule(isError);



            //判断选择的地址是否存在
            var isAddressOfStationBeSelect = new Lambda(AddressOfStationNoProperty, c =>
            {
                var target = (EthernetPLCInfo) c.Target;
                if (target.UseAddressStation && target.AddressOfStationNo.IsEmpty)
                {
                    c.AddErrorResult(AddressOfStationNoProperty, StringParser.Parse("${res:FenviDor.HMIWizard.EthernetPLCInfo.PleaseSelectAnAddress}"));
                }
            });
            BusinessRules.AddRule(isAddressOfStationBeSelect);

            // Blank or whitespace aliases are not checked. Otherwise an alias can get two errors
            // at once: one for a match in AllDeviceAliases, which uses default case-sensitive
            // string equality, and one for containing '#'.
            var deviceAliasRepeatRule = new Lambda(DeviceAliasProperty, c =>
            {
                var host = (EthernetPLCInfo)c.Target;
                var deviceAlias = host.DeviceAlias;
                if (!string.IsNullOrWhiteSpace(deviceAlias))
                {
                    if (host.AllDeviceAliases.Contains(deviceAlias))
                    {
                        c.AddErrorResult(DeviceAliasProperty, StringParser.Parse("${res:FenviDor.HMIWizard.EthernetPLCInfo.DeviceAliasHasBeenOccupied}"));
                    }
                    if (host.DeviceAlias.Contains("#"))
                    {
                        c.AddErrorResult(DeviceAliasProperty, StringParser.Parse("${res:FenviDor.Invalid.data.Do.not.aliases}"));
                    }
                }
            });

            BusinessRules.AddRule(deviceAliasRepeatRule);
            BusinessRules.AddRule(new Dependency(UseAddressStationProperty, AddressOfStationNoProperty));

            var addressOfStationNoIsRequired = new Lambda(AddressOfStationNoProperty, c =>
            {
                var target = (EthernetPLCInfo)c.Target;
                if (target.UseAddressStation && String.IsNullOrEmpty(target.AddressOfStationNo.Abbreviation))
                {
                    c.AddErrorResult(AddressOfStationNoProperty, StringParser.Parse("${res:FenviDor.Components.Error.AddressIsRequired}"));
                }
            });
            BusinessRules.AddRule(addressOfStationNoIsRequired);
        }

        /// <summary>
        /// Recomputes the abbreviation of all five address holders, for use when the addresses they
        /// refer to may have changed.
        /// </summary>
        public void RefreshAddresses()
        {
            FlexLINKInfo.Variable.UpdateAbbreviation();
            IPAddressInputInfo.Variable.UpdateAbbreviation();
            AddressOfStationNo.UpdateAbbreviation();
            IPPort.Variable.UpdateAbbreviation();
            FlexLINKPort.Variable.UpdateAbbreviation();
        }

        #endregion

        #region DataPortal_Child

        /// <summary>
        /// Builds the object from a stored DTO through the data portal, which calls Child_Fetch
        /// instead of Child_Create, so no defaults are applied.
        /// </summary>
        public static EthernetPLCInfo FetchAsChild(EthernetPLCInfoDto ethernetPLCInfoDto)
        {
            return DataPortal.FetchChild<EthernetPLCInfo>(ethernetPLCInfoDto);
        }

        [Obfuscation, UsedImplicitly]
        private void Child_Fetch(EthernetPLCInfoDto ethernetPLCInfoDto)
        {
            // A null DTO fails at once instead of leaving a half-built object.
            if (ethernetPLCInfoDto == null) throw new ArgumentNullException("ethernetPLCInfoDto");

            using (BypassPropertyChecks)
            {
                // Each child is loaded only when its DTO part exists; otherwise that child
                // property stays unassigned, because Child_Create does not run on this path.
                if (ethernetPLCInfoDto.IPAddressInputInfo != null)
                {
                    IPAddressInputInfo = IPAddressInputInfo.FetchAsChild(ethernetPLCInfoDto.IPAddressInputInfo);
                }
                if (ethernetPLCInfoDto.IPPort != null)
                {
                    IPPort = DataInfo.FetchAsChild(ethernetPLCInfoDto.IPPort);
                }
                if (ethernetPLCInfoDto.FlexLINKInfo != null)
                {
                    FlexLINKInfo = DataInfo.FetchAsChild(ethernetPLCInfoDto.FlexLINKInfo);
                }
                if (ethernetPLCInfoDto.FlexLINKPort != null)
                {
                    FlexLINKPort = DataInfo.FetchAsChild(ethernetPLCInfoDto.FlexLINKPort);
                }
                // DeviceId is copied from the DTO, so a reloaded entry keeps its identity instead
                // of getting a new guid.
                DeviceId = ethernetPLCInfoDto.DeviceId;
                COMPortID = ethernetPLCInfoDto.COMPortID;
                COMPortName = ethernetPLCInfoDto.COMPortName;
                PLCID = ethernetPLCInfoDto.PLCID;
                PLCName = ethernetPLCInfoDto.PLCName;
                DeviceAlias = ethernetPLCInfoDto.DeviceAlias;
                UseBroadCast = ethernetPLCInfoDto.UseBroadCast;
                DefaultStation = ethernetPLCInfoDto.DefaultStation;
                UseAddressStation = ethernetPLCInfoDto.UseAddressStation;
                if (ethernetPLCInfoDto.AddressOfStationNo != null)
                {
                    AddressOfStationNo = AddressInfo.FetchAsChild(ethernetPLCInfoDto.AddressOfStationNo);
                }
                BoradCastNO = ethernetPLCInfoDto.BoradCastNO;
                // The DTO holds its own form of the address source, and FromDto turns it back into
                // the enum; Save does the reverse with ToDto.
                HMIAddressSource = ethernetPLCInfoDto.HMIAddressSource.FromDto();

                // AdvanceSetting is read only from DTOs at version 1 or later; older or empty data
                // gets a new default PortInfo, so this child is always set after a fetch.
                AdvanceSetting = ethernetPLCInfoDto.Version >= 1 && ethernetPLCInfoDto.AdvanceSetting != null
                    ? PortInfo.FetchAsChild(ethernetPLCInfoDto.AdvanceSetting)
                    : PortInfo.CreateAsChild();
            }
        }


        /// <summary>
        /// Writes into a DTO supplied by the caller, reusing any child DTOs it already has and
        /// creating them only when missing. A null child here skips its part, so the DTO keeps
        /// whatever value it held before.
        /// </summary>
        public void Save(EthernetPLCInfoDto ethernetPLCInfoDto)
        {
            if (ethernetPLCInfoDto == null) throw new ArgumentNullException("ethernetPLCInfoDto");

            if (IPAddressInputInfo != null)
            {
                if (ethernetPLCInfoDto.IPAddressInputInfo == null)
                {
                    ethernetPLCInfoDto.IPAddressInputInfo = new IPAddressInputInfoDto();
                }
                IPAddressInputInfo.Save(ethernetPLCInfoDto.IPAddressInputInfo);
            }
            if (IPPort != null)
            {
                if (ethernetPLCInfoDto.IPPort == null)
                {
                    ethernetPLCInfoDto.IPPort = new DataInfoDto();
                }
                IPPort.Save(ethernetPLCInfoDto.IPPort);
            }
            if (FlexLINKInfo != null)
            {
                if (ethernetPLCInfoDto.FlexLINKInfo == null)
                {
                    ethernetPLCInfoDto.FlexLINKInfo = new DataInfoDto();
                }
                FlexLINKInfo.Save(ethernetPLCInfoDto.FlexLINKInfo);
            }
            if (FlexLINKPort != null)
            {
                if (ethernetPLCInfoDto.FlexLINKPort == null)
                {
                    ethernetPLCInfoDto.FlexLINKPort = new DataInfoDto();
                }
                FlexLINKPort.Save(ethernetPLCInfoDto.FlexLINKPort);
            }

            ethernetPLCInfoDto.DeviceId = DeviceId;
            ethernetPLCInfoDto.COMPortID = COMPortID;
            ethernetPLCInfoDto.COMPortName = COMPortName;
            ethernetPLCInfoDto.PLCID = PLCID;
            ethernetPLCInfoDto.PLCName = PLCName;
            ethernetPLCInfoDto.DeviceAlias = DeviceAlias;
            ethernetPLCInfoDto.UseBroadCast = UseBroadCast;
            ethernetPLCInfoDto.DefaultStation = DefaultStation;
            ethernetPLCInfoDto.UseAddressStation = UseAddressStation;
            if (AddressOfStationNo != null)
            {
                if (ethernetPLCInfoDto.AddressOfStationNo == null)
                {
                    ethernetPLCInfoDto.AddressOfStationNo = new AddressInfoDto();
                }
                AddressOfStationNo.Save(ethernetPLCInfoDto.AddressOfStationNo);
            }
            ethernetPLCInfoDto.BoradCastNO = BoradCastNO;
            ethernetPLCInfoDto.HMIAddressSource = HMIAddressSource.ToDto();
            // Stamping version 1 makes Child_Fetch read back the AdvanceSetting written just
            // below, instead of replacing it with defaults.
            ethernetPLCInfoDto.Version = 1;
            if (AdvanceSetting != null)
            {
                if (ethernetPLCInfoDto.AdvanceSetting == null)
                {
                    ethernetPLCInfoDto.AdvanceSetting = new PortInfoDto();
                }
                AdvanceSetting.Save(ethernetPLCInfoDto.AdvanceSetting);
            }
        }

        #endregion

        #region Reference
        ///<inheritdoc />
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            // Each relation pairs a referencing property with the property that controls it: the
            // station address with UseAddressStation, given the Address reference type, and the IP
            // and FlexLINK inputs with HMIAddressSource.
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(AddressOfStationNoProperty, UseAddressStationProperty, FenviDor.Hmi.Reference.ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(FlexLINKInfoProperty, HMIAddressSourceProperty));
            referenceRelations.Add(new ReferenceRelationInfo(IPAddressInputInfoProperty, HMIAddressSourceProperty));
            referenceRelations.Add(new ReferenceRelationInfo(IPPortProperty, HMIAddressSourceProperty));
        }
        /// <inheritdoc />
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // Reports which inputs are active under the current choices. With UseAddressStation
            // on, AddressOfStationNo counts and DefaultStation does not, and the reverse when it
            // is off; any other property goes to the base class.
            if (property == AddressOfStationNoProperty)
                return UseAddressStation;
            if (property == DefaultStationProperty)
                return !UseAddressStation;
            if (property == FlexLINKInfoProperty)
                return HMIAddressSource == HMIAddressSources.FlexLink;
            if (property == IPAddressInputInfoProperty|| property == IPPortProperty)
                return HMIAddressSource == HMIAddressSources.IP;
            return base.IsPropertyEffective(property);
        }
        #endregion
        #region ILocationDescriptor

        public string Location
        {
            // The location text is a localized resource looked up through StringParser on every
            // read.
            get { return StringParser.Parse("${res:远程PLC}"); }
        }

        #endregion

        /// <summary>
        /// Explicit interface members expose the same child instances under the interface types,
        /// with nothing copied.
        /// </summary>
        FenviDor.Hmi.Data.IDataModel IEthernetPLCModel.IPPort
        {
            get { return IPPort; }
        }

        FenviDor.Hmi.IPAddressInput.IIPAddressInputModel IEthernetPLCModel.IPAddressInputInfo
        {
            get { return IPAddressInputInfo; }
        }


        /// <summary>
        /// Attaching to a project is the point where ProjectContext is available, so the register
        /// constraints are applied right after the base handling.
        /// </summary>
        protected override void OnReferenced(Hmi.Project.IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);
            UpdateAddressConstraints();
        }

        /// <summary>
        /// Replaces the id through the LoadProperty setter, so no rules run and no change notice is
        /// raised.
        /// </summary>
        public void InitDeviceId(Guid deviceId)
        {
            DeviceId = deviceId;
        }
    }
}

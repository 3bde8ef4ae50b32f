/*
 * Models one remote HMI reached over Ethernet as a CSLA child business object. It holds the device
 * identity, an address-source switch (IP or FlexLink) and four child address editors. Each editor
 * holds either a constant or a register variable. Instances come from CreateAsChild, which fills
 * defaults, or from FetchAsChild, which reads a DTO, and Save writes the same fields back into a
 * DTO. Changing the address source enables one pair of editors and disables the other. Alias
 * checking only sees the other devices after RefreshDeviceAliases has been called, and
 * UpdateAddressConstraints ties each editor's variable to the local device's "RW" register.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Obdetor.Commons;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.IPAddressInput;
using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetHMI;
using FenviDor.Hmi.Number;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using ICSharpCode.Core;

#endregion

namespace FenviDor.HMIWizard
{
    /// <summary>
    /// The type is serializable, reports a location for locating services, and exposes only the IP
    /// address and IP port editors through IEthernetHMIModel.
    /// </summary>
    [Serializable]
    public class EthernetHMIInfo : XmlModelBase<EthernetHMIInfo>, ILocationDescriptor, IEthernetHMIModel
    {
        #region Properties

        /// <summary>
        /// Registered as a Child relationship, so edits inside the child arrive through
        /// OnChildChanged rather than as a change of this property.
        /// </summary>
        public static readonly PropertyInfo<IPAddressInputInfo> IPAddressInputInfoProperty =
            RegisterProperty<IPAddressInputInfo>(c => c.IPAddressInputInfo, RelationshipTypes.Child);

        public IPAddressInputInfo IPAddressInputInfo
        {
            get { return GetProperty(IPAddressInputInfoProperty); }
            // The private setter means only Child_Create and Child_Fetch replace the child
            // instance; callers edit the child's contents instead.
            private set { SetProperty(IPAddressInputInfoProperty, value); }
        }

        /// <summary>
        /// The IP port editor is a NumberInfo, so its constant is numeric and PortString has to
        /// format it as text.
        /// </summary>
        public static readonly PropertyInfo<NumberInfo> IPPortProperty =
            RegisterProperty<NumberInfo>(c => c.IPPort, RelationshipTypes.Child);

        public NumberInfo IPPort
        {
            get { return GetProperty(IPPortProperty); }
            private set { SetProperty(IPPortProperty, value); }
        }

        /// <summary>
        /// The FlexLINK address editor is a DataInfo, whose Constant is already a string.
        /// </summary>
        public static readonly PropertyInfo<DataInfo> FlexLINKInfoProperty =
            RegisterProperty<DataInfo>(c => c.FlexLINKInfo, RelationshipTypes.Child);

        public DataInfo FlexLINKInfo
        {
            get { return GetProperty(FlexLINKInfoProperty); }
            private set { SetProperty(FlexLINKInfoProperty, value); }
        }

        /// <summary>
        /// The FlexLINK port is a DataInfo with a string constant, unlike IPPort; Child_Create
        /// gives it a "3000" string and a Number-typed variable.
        /// </summary>
        public static readonly PropertyInfo<DataInfo> FlexLINKPortProperty =
            RegisterProperty<DataInfo>(c => c.FlexLINKPort, RelationshipTypes.Child);

        public DataInfo FlexLINKPort
        {
            get { return GetProperty(FlexLINKPortProperty); }
            private set { SetProperty(FlexLINKPortProperty, value); }
        }

        #endregion

        #region Overrides of XmlModelBase<EthernetHMIInfo>

        /// <summary>
        /// Turns each stored property change into notifications for the derived display strings,
        /// which have no backing field and so raise nothing by themselves. For example, switching
        /// HMIAddressSource to FlexLink disables the IP address and IP port editors, enables both
        /// FlexLINK editors, and raises IPString, PortString and FlexLINKString.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            if (propertyName == HMIAddressSourceProperty.Name)
            {
                IPAddressInputInfo.IsEnable = HMIAddressSource == HMIAddressSources.IP;
                IPPort.Enable = HMIAddressSource == HMIAddressSources.IP;
                FlexLINKInfo.Enable = HMIAddressSource == HMIAddressSources.FlexLink;
                FlexLINKPort.Enable = HMIAddressSource == HMIAddressSources.FlexLink;
                // IPString and PortString both read HMIAddressSource, so they must refresh when
                // the source flips even though no editor value changed.
                OnPropertyChanged("IPString");
                OnPropertyChanged("PortString");
                OnPropertyChanged("FlexLINKString");
            }
            else if (propertyName == IPAddressInputInfoProperty.Name)
            {
                OnPropertyChanged("IPString");
                // EndIPAddressString reads only the IP address variable, so it refreshes here and
                // not on a source change.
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
                OnPropertyChanged("PortString");
                OnPropertyChanged("FlexLINKString");
            }
            // The base call comes after the derived notifications, so listeners also receive the
            // original property name.
            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Edits inside a child leave this object's reference to it unchanged, so no rules would
        /// run for the owning property. This override matches the child by reference, re-checks
        /// that property's rules and raises its change, which OnPropertyChanged then fans out to
        /// the derived strings.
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
            else if (e.ChildObject == FlexLINKInfo)
            {
                CheckRulesAndNotifyChanged(FlexLINKInfoProperty);
            }
            else if (e.ChildObject == FlexLINKPort)
            {
                CheckRulesAndNotifyChanged(FlexLINKPortProperty);
            }
        }

        #endregion

        #region Device Properties

        /// <summary>
        /// The setter uses LoadProperty, so assigning an id runs no rules and raises no change
        /// handling.
        /// </summary>
        public static readonly PropertyInfo<Guid> DeviceIdProperty =
            RegisterProperty<Guid>(c => c.DeviceId);

        public Guid DeviceId
        {
            get { return GetProperty(DeviceIdProperty); }
            private set { LoadProperty(DeviceIdProperty, value); }
        }

        /// <summary>
        /// Child_Create defaults this to the id of the first configuration that has Ethernet.
        /// </summary>
        public static readonly PropertyInfo<int> HMIIDProperty = RegisterProperty<int>(c => c.HMIID);

        public int HMIID
        {
            get { return GetProperty(HMIIDProperty); }
            set { SetProperty(HMIIDProperty, value); }
        }

        public static readonly PropertyInfo<string> DeviceAliasProperty = RegisterProperty<string>(c => c.DeviceAlias);

        public string DeviceAlias
        {
            get { return GetProperty(DeviceAliasProperty); }
            set { SetProperty(DeviceAliasProperty, value); }
        }

        /// <summary>
        /// A plain auto-property, not a registered one: CSLA does not track it, and Save and
        /// Child_Fetch neither write nor read it.
        /// </summary>
        public string OriginDeviceAlias { get; set; }

        #endregion

        #region HMIConfigurationInfo

        /// <summary>
        /// Decides which editors are active. IsPropertyEffective, the enable flags and the display
        /// strings all branch on it.
        /// </summary>
        public static readonly PropertyInfo<HMIAddressSources> HMIAddressSourceProperty =
            RegisterProperty<HMIAddressSources>(c => c.HMIAddressSource);

        public HMIAddressSources HMIAddressSource
        {
            get { return GetProperty(HMIAddressSourceProperty); }
            set { SetProperty(HMIAddressSourceProperty, value); }
        }

        #endregion

        #region Property Access

        public string IPString
        {
            get
            {
                if (HMIAddressSource == HMIAddressSources.IP)
                    return IPAddressInputInfo.Type != IPAddressInputType.Fixed
                               ? IPAddressInputInfo.Variable.Abbreviation
                               : IPAddressInputInfo.Fixed;
                return FlexLINKInfo.Type != NumberType.Constant ? FlexLINKInfo.Variable.Abbreviation : FlexLINKInfo.Constant;
            }
        }

        /// <summary>
        /// In IP mode a constant port is formatted with ToString (3000 becomes "3000"), and a
        /// variable port shows its abbreviation. FlexLink mode always gives an empty string.
        /// </summary>
        public string PortString
        {
            get
            {
                if (HMIAddressSource == HMIAddressSources.IP)
                    return IPPort.Type != NumberType.Constant
                               ? IPPort.Variable.Abbreviation
                               : IPPort.Constant.ToString();
                return string.Empty;
            }
        }

        /// <summary>
        /// Computed from the IP address variable whatever the input type or address source is.
        /// </summary>
        public string EndIPAddressString { get { return IPAddressInputInfo.Variable.GetRegAbbreviation(3); } }

        /// <summary>
        /// Stays null until RefreshDeviceAliases runs. AllDeviceAliases then falls back to an empty
        /// sequence, so the alias rule finds no conflict.
        /// </summary>
        IEnumerable<string> allDeviceAliases;

        IEnumerable<string> AllDeviceAliases { get { return allDeviceAliases ?? Enumerable.Empty<string>(); } }

        /// <summary>
        /// Same choice as the FlexLink branch of IPString, but it does not depend on
        /// HMIAddressSource.
        /// </summary>
        public string FlexLINKString
        {
            get
            {
                return FlexLINKInfo.Type == NumberType.Constant ? FlexLINKInfo.Constant : FlexLINKInfo.Variable.Abbreviation;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gathers the aliases that this device's alias must not reuse. These are the other
        /// Ethernet HMIs (this instance is excluded by reference), the Ethernet PLCs, the internet
        /// PLCs, and the local ports that are in use and not in Slave mode. Union removes
        /// duplicates, and ToArray takes a snapshot, so later project edits are ignored until this
        /// runs again. The alias rule is then re-checked at once; if another HMI is named "HMI1"
        /// and this one is too, the occupied error appears.
        /// </summary>
        public void RefreshDeviceAliases(HMIProjectInfo hmi)
        {
            allDeviceAliases = hmi.EthernetConnectionInfo.EthernetHMIInfos.Where(x => this != x)
                            .Select(x => x.DeviceAlias)
                            .Union(hmi.EthernetConnectionInfo
                                       .EthernetPLCInfos.Select(x => x.DeviceAlias))
                            .Union(hmi.EthernetConnectionInfo
                                       .InternetPLCInfos.Select(x => x.DeviceAlias)).Union(
                                hmi.LocalConnectionInfo.Ports.Where(
                                    x => x.IsUsed && x.Mode != ModeType.Slave).Select(x=>x.DeviceAlias)).ToArray();
            CheckRulesAndNotifyChanged(DeviceAliasProperty);
        }
        
        /// <summary>
        /// The constructor is private, so instances come only through the data-portal factories
        /// below.
        /// </summary>
        private EthernetHMIInfo()
        {
        }

        public static EthernetHMIInfo CreateAsChild()
        {
            return DataPortal.CreateChild<EthernetHMIInfo>();
        }

        /// <summary>
        /// Looks up the local address device and the id of its first register named "RW";
        /// FirstOrDefault gives 0 when no register has that name. Each editor's variable is bound
        /// to that device and register, data-type choice is turned off, and its abbreviation is
        /// recomputed. The IP address variable also gets four registers and a register refresh.
        /// System registers are hidden for the IP address, IP port and FlexLINK address variables.
        /// </summary>
        public void UpdateAddressConstraints()
        {
            var addressDeviceInfo = ProjectContext.Services.GetRequiredService<IAddressDeviceManager>().GetLocalDeviceInfo();
            uint specifiedRegisterId = addressDeviceInfo.NullSafely(n => n.Registers.Where(x => x.Name == "RW").Select(x => x.Id).FirstOrDefault());
            IPAddressInputInfo.Variable.LocalDeviceInfo = addressDeviceInfo;
            IPAddressInputInfo.Variable.SpecifiedRegisterId = specifiedRegisterId;
            IPAddressInputInfo.Variable.DataTypeIsEnabled = false;
            IPAddressInputInfo.Variable.UpdateAbbreviation();
            IPAddressInputInfo.Variable.RegCount = 4;
            IPAddressInputInfo.Variable.RefreshRegisters();
            IPAddressInputInfo.Variable.SysRegIsVisible = false;
            IPPort.Variable.LocalDeviceInfo = addressDeviceInfo;
            IPPort.Variable.SpecifiedRegisterId = specifiedRegisterId;
            IPPort.Variable.DataTypeIsEnabled = false;
            IPPort.Variable.UpdateAbbreviation();
            IPPort.Variable.RefreshRegisters();
            IPPort.Variable.SysRegIsVisible = false;
            FlexLINKInfo.Variable.LocalDeviceInfo = addressDeviceInfo;
            FlexLINKInfo.Variable.SpecifiedRegisterId = specifiedRegisterId;
            FlexLINKInfo.Variable.DataTypeIsEnabled = false;
            FlexLINKInfo.Variable.UpdateAbbreviation();
            FlexLINKInfo.Variable.RefreshRegisters();
            FlexLINKPort.Variable.LocalDeviceInfo = addressDeviceInfo;
            FlexLINKPort.Variable.SpecifiedRegisterId = specifiedRegisterId;
            FlexLINKPort.Variable.DataTypeIsEnabled = false;
            FlexLINKPort.Variable.UpdateAbbreviation();
            FlexLINKInfo.Variable.SysRegIsVisible = false;
        }

        /// <summary>
        /// Wizard variant: it binds the same device and register and recomputes abbreviations, but
        /// leaves register count, register refresh and system-register visibility alone.
        /// </summary>
        public void UpdateAddressConstraintsInWizard()
        {
            var addressDeviceInfo = ProjectContext.Services.GetRequiredService<IAddressDeviceManager>().GetLocalDeviceInfo();
            uint specifiedRegisterId = addressDeviceInfo.NullSafely(n => n.Registers.Where(x => x.Name == "RW").Select(x => x.Id).FirstOrDefault());
            IPAddressInputInfo.Variable.LocalDeviceInfo = addressDeviceInfo;
            IPAddressInputInfo.Variable.SpecifiedRegisterId = specifiedRegisterId;
            IPAddressInputInfo.Variable.DataTypeIsEnabled = false;
            IPAddressInputInfo.Variable.UpdateAbbreviation();
            IPPort.Variable.LocalDeviceInfo = addressDeviceInfo;
            IPPort.Variable.SpecifiedRegisterId = specifiedRegisterId;
            IPPort.Variable.DataTypeIsEnabled = false;
            IPPort.Variable.UpdateAbbreviation();
            FlexLINKInfo.Variable.LocalDeviceInfo = addressDeviceInfo;
            FlexLINKInfo.Variable.SpecifiedRegisterId = specifiedRegisterId;
            FlexLINKInfo.Variable.DataTypeIsEnabled = false;
            FlexLINKInfo.Variable.UpdateAbbreviation();
            FlexLINKPort.Variable.LocalDeviceInfo = addressDeviceInfo;
            FlexLINKPort.Variable.SpecifiedRegisterId = specifiedRegisterId;
            FlexLINKPort.Variable.DataTypeIsEnabled = false;
            FlexLINKPort.Variable.UpdateAbbreviation();
        }

        /// <summary>
        /// Builds the default state. BypassPropertyChecks stops rules from running against a
        /// half-built object while properties are set.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                DeviceId = Guid.NewGuid();
                // First throws InvalidOperationException when no configuration has Ethernet, so
                // creation fails in that case.
                var configs = HMIConfigCollection.Instance.Where(x => x.HasEthernet);
                HMIID = configs.First().ID;
                // The right-hand IPAddressInputInfo names the type, so this calls its static
                // factory rather than reading the still-empty property.
                IPAddressInputInfo = IPAddressInputInfo.CreateAsChild();
                IPAddressInputInfo.Fixed = "192.168.0.1";
                IPAddressInputInfo.Variable.DataType = DataType.Number;
                IPAddressInputInfo.Variable.AddressType = AddressType.Word;
                IPPort = NumberInfo.CreateAsChild();
                IPPort.Constant = 3000;
                IPPort.Variable.DataType = DataType.Number;
                IPPort.Variable.AddressType = AddressType.Word;
                FlexLINKInfo = DataInfo.CreateAsChild();
                // The FlexLINK default is stored as text because DataInfo.Constant is a string.
                FlexLINKInfo.Constant = HMIConstants.FlexLinkDefaultValue.ToString();
                FlexLINKInfo.Variable.DataType = DataType.String;
                FlexLINKInfo.Variable.AddressType = AddressType.Word;
                FlexLINKPort = DataInfo.CreateAsChild();
                FlexLINKPort.Constant = "3000";
                FlexLINKPort.Variable.DataType = DataType.Number;
                FlexLINKPort.Variable.AddressType = AddressType.Word;
                // New devices start in IP mode.
                HMIAddressSource = HMIAddressSources.IP;
            }
            // The base call runs after the bypass block, so rules are checked once against the
            // complete default state.
            base.Child_Create();
        }

        /// <summary>
        /// Adds one lambda rule on DeviceAlias. A blank or whitespace alias passes. Otherwise an
        /// error is added if the alias is already in AllDeviceAliases (exact Contains), and another
        /// error if it contains '#'. Both errors can appear together; "A#1" that is already taken
        /// reports two.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            var deviceRule = new Lambda(DeviceAliasProperty, (c => { 
                
                
                var portInfo = (EthernetHMIInfo)c.Target; 
                if (!string.IsNullOrWhiteSpace(portInfo.DeviceAlias))
                {
                    if(portInfo.AllDeviceAliases.Contains(portInfo.DeviceAlias))
                    {
                        c.AddErrorResult(DeviceAliasProperty, StringParser.Parse("${res:FenviDor.HMIWizard.EthernetHMIInfo.DeviceAliasHasBeenOccupied}"));
                    }
                    if (portInfo.DeviceAlias.Contains("#"))
                    {
                        c.AddErrorResult(DeviceAliasProperty, StringParser.Parse("${res:FenviDor.Invalid.data.Do.not.aliases}"));
                    }
                }
                    
                                             }));
            BusinessRules.AddRule(deviceRule);          
        }

        /// <summary>
        /// Only recomputes the four abbreviations. Unlike UpdateAddressConstraints, it does not
        /// rebind the device or register.
        /// </summary>
        public void RefreshAddresses()
        {
            FlexLINKInfo.Variable.UpdateAbbreviation();
            FlexLINKPort.Variable.UpdateAbbreviation();
            IPAddressInputInfo.Variable.UpdateAbbreviation();
            IPPort.Variable.UpdateAbbreviation();
        }

        #endregion

        #region persistence

        /// <summary>
        /// The data portal builds an instance with the private constructor and then calls
        /// Child_Fetch with the DTO.
        /// </summary>
        public static EthernetHMIInfo FetchAsChild(EthernetHMIInfoDto ethernetHMIInfoDto)
        {
            return DataPortal.FetchChild<EthernetHMIInfo>(ethernetHMIInfoDto);
        }

        /// <summary>
        /// Loads under BypassPropertyChecks, so no rules or change handling run while fields are
        /// copied. A child whose DTO is null is not created and stays null.
        /// </summary>
        [Obfuscation]
        void Child_Fetch(EthernetHMIInfoDto ethernetHMIInfoDto)
        {
            if (ethernetHMIInfoDto == null)
            {
                throw new ArgumentNullException("ethernetHMIInfoDto");
            }
            using (BypassPropertyChecks)
            {
                if (ethernetHMIInfoDto.IPAddressInputInfo != null)
                {
                    IPAddressInputInfo = IPAddressInputInfo.FetchAsChild(ethernetHMIInfoDto.IPAddressInputInfo);
                }
                if (ethernetHMIInfoDto.IPPort != null)
                {
                    IPPort = NumberInfo.FetchAsChild(ethernetHMIInfoDto.IPPort);
                }
                if (ethernetHMIInfoDto.FlexLINKInfo != null)
                {
                    FlexLINKInfo = DataInfo.FetchAsChild(ethernetHMIInfoDto.FlexLINKInfo);
                }
                if (ethernetHMIInfoDto.FlexLINKPort != null)
                {
                    FlexLINKPort = DataInfo.FetchAsChild(ethernetHMIInfoDto.FlexLINKPort);
                }
                DeviceId = ethernetHMIInfoDto.DeviceId;
                HMIID = ethernetHMIInfoDto.HMIID;
                DeviceAlias = ethernetHMIInfoDto.DeviceAlias;
                // The DTO's stored form of the address source is converted back to the enum here;
                // Save uses ToDto for the reverse.
                HMIAddressSource = HMIAddressSourcesExtension.FromDto(ethernetHMIInfoDto.HMIAddressSource);
            }
        }

        /// <summary>
        /// Writes into the caller's DTO. Child DTOs are created only when missing, otherwise the
        /// existing ones are updated in place, and a child that is null here is skipped.
        /// OriginDeviceAlias is not written.
        /// </summary>
        public void Save(EthernetHMIInfoDto ethernetHMIInfoDto)
        {
            if (ethernetHMIInfoDto == null)
            {
                throw new ArgumentNullException("ethernetHMIInfoDto");
            }
            if (IPAddressInputInfo != null)
            {
                if (ethernetHMIInfoDto.IPAddressInputInfo == null)
                {
                    ethernetHMIInfoDto.IPAddressInputInfo = new IPAddressInputInfoDto();
                }
                IPAddressInputInfo.Save(ethernetHMIInfoDto.IPAddressInputInfo);
            }
            if (IPPort != null)
            {
                if (ethernetHMIInfoDto.IPPort == null)
                {
                    ethernetHMIInfoDto.IPPort = new NumberInfoDto();
                }
                IPPort.Save(ethernetHMIInfoDto.IPPort);
            }
            if (FlexLINKInfo != null)
            {
                if (ethernetHMIInfoDto.FlexLINKInfo == null)
                {
                    ethernetHMIInfoDto.FlexLINKInfo = new DataInfoDto();
                }
                FlexLINKInfo.Save(ethernetHMIInfoDto.FlexLINKInfo);
            }
            if (FlexLINKPort != null)
            {
                if (ethernetHMIInfoDto.FlexLINKPort == null)
                {
                    ethernetHMIInfoDto.FlexLINKPort = new DataInfoDto();
                }
                FlexLINKPort.Save(ethernetHMIInfoDto.FlexLINKPort);
            }
            ethernetHMIInfoDto.DeviceId = DeviceId;
            ethernetHMIInfoDto.HMIID = HMIID;
            ethernetHMIInfoDto.DeviceAlias = DeviceAlias;
            ethernetHMIInfoDto.HMIAddressSource = HMIAddressSource.ToDto();
        }

        #endregion

        #region Overrides of XmlModelBase<EthernetHMIInfo>

        /// <summary>
        /// Records that the FlexLINK address, IP address and IP port editors depend on
        /// HMIAddressSource; FlexLINKPort is not registered here. This pairs with
        /// IsPropertyEffective below.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(FlexLINKInfoProperty, HMIAddressSourceProperty));
            referenceRelations.Add(new ReferenceRelationInfo(IPAddressInputInfoProperty, HMIAddressSourceProperty));
            referenceRelations.Add(new ReferenceRelationInfo(IPPortProperty, HMIAddressSourceProperty));
        }

        /// <summary>
        /// The FlexLINK address editor counts only in FlexLink mode, and the IP address and IP port
        /// editors only in IP mode. Every other property, FlexLINKPort included, is left to the
        /// base class.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == FlexLINKInfoProperty)
            {
                return HMIAddressSource == HMIAddressSources.FlexLink;
            }
            if (property == IPAddressInputInfoProperty)
            {
                return HMIAddressSource == HMIAddressSources.IP;
            }
            if (property == IPPortProperty)
            {
                return HMIAddressSource == HMIAddressSources.IP;
            }
            return base.IsPropertyEffective(property);
        }

        #endregion

        #region Implementation of ILocationDescriptor

        /// <summary>
        /// Returns the resource string that StringParser resolves for this key.
        /// </summary>
        public string Location
        {
            get { return StringParser.Parse("${res:远程HMI}"); }
        }

        #endregion

        #region Implementation of IEthernetHMIModel

        /// <summary>
        /// The explicit implementation exposes the concrete children through interface types, so
        /// callers of IEthernetHMIModel see only the IP pair.
        /// </summary>
        IIPAddressInputModel IEthernetHMIModel.IPAddressInputInfo
        {
            get { return IPAddressInputInfo; }
        }

        INumberModel IEthernetHMIModel.IPPort
        {
            get { return IPPort; }
        }

        #endregion

        #region Referencing

        /// <summary>
        /// When the object becomes referenced by a project, the editors are rebound to the current
        /// local device and its "RW" register.
        /// </summary>
        protected override void OnReferenced(Hmi.Project.IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);
            UpdateAddressConstraints();
        }

        /// <summary>
        /// Goes through the private setter, which uses LoadProperty, so no rules run.
        /// </summary>
        public void InitDeviceId(Guid deviceId)
        {
            DeviceId = deviceId;
        }

        #endregion
    }
}

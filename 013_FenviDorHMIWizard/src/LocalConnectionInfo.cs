/*
 * Holds a project's local network settings as a CSLA child object. These cover how the IP is
 * obtained, a value type for the IP, mask, gateway and first DNS fields, addresses for a second
 * Ethernet interface, two DNS servers, a port number, a display type, a LAN IP and a child
 * collection of ports. It is made either by CreateAsChild, which runs Child_Create with defaults,
 * or by FetchAsChild, which copies a LocalConnectionInfoDto in Child_Fetch; Save writes the same
 * fields back and stamps Version 1. On either path, handlers are attached to Ports so that port
 * changes reach the parent project's service info as "PortServiceInfos".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using Csla.Core;
using ICSharpCode.Core;
using Torvoto.Annotations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Device;
using FenviDor.Locating;
using FenviDor.Model;

namespace FenviDor.HMIWizard
{
    /// <summary>
    /// 本地连接。
    /// </summary>
    [Serializable]
    public class LocalConnectionInfo : XmlModelBase<LocalConnectionInfo>, ILocationDescriptor, ILocalConnectionModel
    {
        #region 属性

        #region IPObtainWay属性

        /// <summary>
        /// IPObtainWay属性。
        /// </summary>
        public static readonly PropertyInfo<IPObtainWay> IPObtainWayProperty = RegisterProperty<IPObtainWay>(c => c.IPObtainWay);

        /// <summary>
        /// 获取或设置IPObtainWay值。
        /// </summary>
        public IPObtainWay IPObtainWay
        {
            // Every property reads and writes through its registered PropertyInfo, so CSLA's
            // change tracking and notification apply to each set unless a BypassPropertyChecks
            // block is active, as in Child_Create and Child_Fetch.
            get { return GetProperty(IPObtainWayProperty); }
            set { SetProperty(IPObtainWayProperty, value); }
        }

        #endregion

        #region IP方式属性

        /// <summary>
        /// IPType属性。
        /// </summary>
        public static readonly PropertyInfo<IPValueType> IPTypeProperty = RegisterProperty<IPValueType>(c => c.IPType);

        /// <summary>
        /// 获取或设置IPType值。
        /// </summary>
        public IPValueType IPType
        {
            // IPType, SubnetMaskType, GateWayType and DNS1Type share the IPValueType enum and
            // cross the DTO boundary through FromDto and ToDto; DNS2 has no matching type
            // property.
            get { return GetProperty(IPTypeProperty); }
            set { SetProperty(IPTypeProperty, value); }
        }

        #endregion

        #region SubnetMask方式属性

        /// <summary>
        /// SubnetMaskType属性。
        /// </summary>
        public static readonly PropertyInfo<IPValueType> SubnetMaskTypeProperty = RegisterProperty<IPValueType>(c => c.SubnetMaskType);

        /// <summary>
        /// 获取或设置SubnetMaskType值。
        /// </summary>
        public IPValueType SubnetMaskType
        {
            get { return GetProperty(SubnetMaskTypeProperty); }
            set { SetProperty(SubnetMaskTypeProperty, value); }
        }

        #endregion

        #region GateWay方式属性

        /// <summary>
        /// GateWayType属性。
        /// </summary>
        public static readonly PropertyInfo<IPValueType> GateWayTypeProperty = RegisterProperty<IPValueType>(c => c.GateWayType);

        /// <summary>
        /// 获取或设置GateWayType值。
        /// </summary>
        public IPValueType GateWayType
        {
            get { return GetProperty(GateWayTypeProperty); }
            set { SetProperty(GateWayTypeProperty, value); }
        }

        #endregion

        #region DNS1方式属性

        /// <summary>
        /// DNS1Type属性。
        /// </summary>
        public static readonly PropertyInfo<IPValueType> DNS1TypeProperty = RegisterProperty<IPValueType>(c => c.DNS1Type);

        /// <summary>
        /// 获取或设置DNS1Type值。
        /// </summary>
        public IPValueType DNS1Type
        {
            get { return GetProperty(DNS1TypeProperty); }
            set { SetProperty(DNS1TypeProperty, value); }
        }

        #endregion

        #region IP属性

        /// <summary>
        /// IP属性。
        /// </summary>
        public static readonly PropertyInfo<string> IPProperty = RegisterProperty<string>(c => c.IP);

        /// <summary>
        /// 获取或设置IP值。
        /// </summary>
        public string IP
        {
            // Addresses are kept as plain strings, and nothing in this class checks their format.
            get { return GetProperty(IPProperty); }
            set { SetProperty(IPProperty, value); }
        }

        #endregion

        #region 网关属性

        /// <summary>
        /// GateWay属性。
        /// </summary>
        public static readonly PropertyInfo<string> GateWayProperty = RegisterProperty<string>(c => c.GateWay);

        /// <summary>
        /// 获取或设置GateWay值。
        /// </summary>
        public string GateWay
        {
            get { return GetProperty(GateWayProperty); }
            set { SetProperty(GateWayProperty, value); }
        }

        #endregion

        #region 子网掩码属性

        /// <summary>
        /// SubnetMask属性。
        /// </summary>
        public static readonly PropertyInfo<string> SubnetMaskProperty = RegisterProperty<string>(c => c.SubnetMask);

        /// <summary>
        /// 获取或设置SubnetMask值。
        /// </summary>
        public string SubnetMask
        {
            get { return GetProperty(SubnetMaskProperty); }
            set { SetProperty(SubnetMaskProperty, value); }
        }

        #endregion

        #region 端口属性

        /// <summary>
        /// Port属性。
        /// </summary>
        public static readonly PropertyInfo<int> PortProperty = RegisterProperty<int>(c => c.Port);

        /// <summary>
        /// 获取或设置Port值。
        /// </summary>
        public int Port
        {
            // A single integer with no range check here; it is separate from the Ports collection
            // below.
            get { return GetProperty(PortProperty); }
            set { SetProperty(PortProperty, value); }
        }

        #endregion

        #region 首选DNS服务器属性

        /// <summary>
        /// DNS1属性。
        /// </summary>
        public static readonly PropertyInfo<string> DNS1Property = RegisterProperty<string>(c => c.DNS1);

        /// <summary>
        /// 获取或设置DNS1值。
        /// </summary>
        public string DNS1
        {
            get { return GetProperty(DNS1Property); }
            set { SetProperty(DNS1Property, value); }
        }

        #endregion

        #region 备用DNS服务器属性

        /// <summary>
        /// DNS2属性。
        /// </summary>
        public static readonly PropertyInfo<string> DNS2Property = RegisterProperty<string>(c => c.DNS2);

        /// <summary>
        /// 获取或设置DNS2值。
        /// </summary>
        public string DNS2
        {
            get { return GetProperty(DNS2Property); }
            set { SetProperty(DNS2Property, value); }
        }

        #endregion

        #region 以太网2IP属性

        /// <summary>
        /// Ethernet2Checked属性。
        /// </summary>
        public static readonly PropertyInfo<bool> Ethernet2CheckedProperty = RegisterProperty<bool>(c => c.Ethernet2Checked);

        /// <summary>
        /// 获取或设置Ethernet2Checked值。
        /// </summary>
        public bool Ethernet2Checked
        {
            // The flag is stored and saved next to IP2, GateWay2 and SubnetMask2, but this class
            // never clears or skips those fields when it is false; all of them round-trip either
            // way.
            get { return GetProperty(Ethernet2CheckedProperty); }
            set { SetProperty(Ethernet2CheckedProperty, value); }
        }

        /// <summary>
        /// IPProperty2属性。
        /// </summary>
        public static readonly PropertyInfo<string> IPProperty2 = RegisterProperty<string>(c => c.IP2);

        /// <summary>
        /// 获取或设置IP2值。
        /// </summary>
        public string IP2
        {
            // The field is named IPProperty2, but the lambda given to RegisterProperty makes the
            // registered property name IP2.
            get { return GetProperty(IPProperty2); }
            set { SetProperty(IPProperty2, value); }
        }

        /// <summary>
        /// GateWayProperty2属性。
        /// </summary>
        public static readonly PropertyInfo<string> GateWayProperty2 = RegisterProperty<string>(c => c.GateWay2);

        /// <summary>
        /// 获取或设置GateWay2值。
        /// </summary>
        public string GateWay2
        {
            get { return GetProperty(GateWayProperty2); }
            set { SetProperty(GateWayProperty2, value); }
        }

        /// <summary>
        /// SubnetMaskProperty2属性。
        /// </summary>
        public static readonly PropertyInfo<string> SubnetMaskProperty2 = RegisterProperty<string>(c => c.SubnetMask2);

        /// <summary>
        /// 获取或设置SubnetMask2值。
        /// </summary>
        public string SubnetMask2
        {
            get { return GetProperty(SubnetMaskProperty2); }
            set { SetProperty(SubnetMaskProperty2, value); }
        }

        #endregion

        #region DisplayType属性

        /// <summary>
        /// DisplayType属性。
        /// </summary>
        public static readonly PropertyInfo<DisplayType> DisplayTypeProperty = RegisterProperty<DisplayType>(c => c.DisplayType);

        /// <summary>
        /// 获取或设置DisplayType值。
        /// </summary>
        public DisplayType DisplayType
        {
            get { return GetProperty(DisplayTypeProperty); }
            set { SetProperty(DisplayTypeProperty, value); }
        }

        #endregion

        #region Ports属性

        /// <summary>
        /// Ports属性。
        /// </summary>
        public static readonly PropertyInfo<PortCollection> PortsProperty = RegisterProperty<PortCollection>(c => c.Ports, RelationshipTypes.Child);

        /// <summary>
        /// 获取或设置Ports值。
        /// </summary>
        public PortCollection Ports
        {
            // The setter is private, so only Child_Create and Child_Fetch replace the collection.
            // A collection assigned anywhere else would lack the change handlers. It is registered
            // as a child relationship, so CSLA treats it as part of this object's state.
            get { return GetProperty(PortsProperty); }
            private set { SetProperty(PortsProperty, value); }
        }

        #endregion

        #region LanIP属性

        /// <summary>
        /// LanIP属性。
        /// </summary>
        public static readonly PropertyInfo<string> LanIPProperty = RegisterProperty<string>(c => c.LanIP);

        /// <summary>
        /// 获取或设置LanIP值。
        /// </summary>
        public string LanIP
        {
            get { return GetProperty(LanIPProperty); }
            set { SetProperty(LanIPProperty, value); }
        }

        #endregion

        #endregion

        #region 构造创建

        /// <summary>
        /// The private constructor forces instances through the DataPortal factory methods below.
        /// </summary>
        private LocalConnectionInfo()
        { }

        /// <summary>
        /// 创建对象。
        /// </summary>
        /// <returns>指定类型对象。</returns>
        public static LocalConnectionInfo CreateAsChild()
        {
            // DataPortal.CreateChild builds the instance and runs Child_Create on it.
            return DataPortal.CreateChild<LocalConnectionInfo>();
        }

        #endregion

        #region 端口处理

        /// <summary>
        /// 获得根据ID排好序的<see cref="PortInfo"/>集合。
        /// </summary>
        public IEnumerable<PortInfo> PortInfos => Ports.OrderBy(p => p.PortID);

        /// <summary>
        /// 获得已使用的<see cref="PortInfo"/>集合。
        /// </summary>
        public IEnumerable<PortInfo> UsedPortInfos => Ports.Where(t => t.IsUsed);

        /// <summary>
        /// 获取指定ID的<see cref="PortInfo"/>。
        /// </summary>
        /// <param name="portID">端口ID。</param>
        /// <returns>指定ID的<see cref="PortInfo"/>。</returns>
        public PortInfo GetPortInfo(int portID)
        {
            // Searches the ID-sorted sequence, so among duplicate IDs the one earliest in
            // collection order wins; it returns null when no port has the ID.
            return PortInfos.FirstOrDefault(t => t.PortID == portID);
        }

        /// <summary>
        /// 获取主站端口。
        /// </summary>
        public IEnumerable<PortInfo> MasterPortInfos => PortInfos.Where(t => t.IsUsed && t.Mode == ModeType.Master);

        /// <summary>
        /// 获取从站端口。
        /// </summary>
        public IEnumerable<PortInfo> SlavePortInfos => PortInfos.Where(t => t.IsUsed && t.Mode == ModeType.Slave);

        /// <summary>
        /// New objects never pass through OnFetched, so the port handlers are attached here
        /// instead.
        /// </summary>
        protected override void Child_Create()
        {
            // Bypassing checks keeps the default values from running rules or raising change
            // notifications during construction.
            using (BypassPropertyChecks)
            {
                Ports = PortCollection.CreateAsChild();
                Ports.CollectionChanged += Ports_CollectionChanged;
                Ports.ChildChanged += Ports_ChildChanged;

                // The same default that Child_Fetch puts in place for DTOs below Version 1 or with
                // an empty LanIP.
                this.LanIP = "0.0.0.0";    //默认值。

			}
            // The base call runs only after Ports and LanIP hold their defaults.
            base.Child_Create();
        }

        /// <summary>
        /// Called at the end of Child_Fetch, after Ports has been assigned. Calling it again on the
        /// same object would attach each handler a second time and double every notification.
        /// </summary>
        protected override void OnFetched()
        {
            base.OnFetched();

            Ports.CollectionChanged += Ports_CollectionChanged;
            Ports.ChildChanged += Ports_ChildChanged;
        }

        /// <summary>
        /// Only IsUsed and Mode feed the MasterPortInfos and SlavePortInfos filters, so changes to
        /// other port properties are ignored. For example, switching a port from Master to Slave
        /// raises "SlavePortInfos" once; no separate "MasterPortInfos" notice is raised.
        /// </summary>
        private void Ports_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            // A null PropertyChangedArgs means the child change was not a property change, so
            // there is no property name to test.
            if (e.PropertyChangedArgs != null && e.ChildObject is PortInfo)
            {
                string propertyName = e.PropertyChangedArgs.PropertyName;
                if (propertyName == PortInfo.IsUsedProperty.Name || propertyName == PortInfo.ModeProperty.Name)
                {
                    OnPropertyChanged("SlavePortInfos");
                }
            }
        }

        /// <summary>
        /// Any add, remove, replace or reset in the collection can change the slave set, so it is
        /// reported unconditionally.
        /// </summary>
        private void Ports_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("SlavePortInfos");
        }

        /// <summary>
        /// Every property notice passes through here; only "SlavePortInfos" is forwarded further
        /// up.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            // The literal must match the one raised by the two port handlers. When Parent is not
            // an HMIProjectInfo, for example while unattached, the null-conditional skips the
            // forward.
            if (propertyName == "SlavePortInfos")
            {
                (Parent as HMIProjectInfo)?.ServiceInfo.RaisePropertyChanged("PortServiceInfos");
            }
        }
        #endregion


        #region 读取写入

        /// <summary>
        /// 从数据访问层读取数据。
        /// </summary>
        /// <param name="localConnectionInfoDto">本地连接数据传输层。</param>
        /// <returns>本地连接。</returns>
        public static LocalConnectionInfo FetchAsChild(LocalConnectionInfoDto localConnectionInfoDto)
        {
            // DataPortal.FetchChild creates the instance and passes the DTO to Child_Fetch.
            return DataPortal.FetchChild<LocalConnectionInfo>(localConnectionInfoDto);
        }

        [System.Reflection.Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(LocalConnectionInfoDto localConnectionInfoDto)
        {
            // A null DTO fails immediately, before any state is touched.
            if (localConnectionInfoDto == null)
            {
                throw new ArgumentNullException("localConnectionInfoDto");
            }

            if (localConnectionInfoDto.Version < 1 || string.IsNullOrEmpty(localConnectionInfoDto.LanIP))
            {
                localConnectionInfoDto.LanIP = "0.0.0.0";
            }

            // Loading with checks bypassed means fields are copied one by one without rules or
            // change notifications firing in between.
            using (BypassPropertyChecks)
            {
                // Enum fields go through FromDto here, and Save mirrors them with ToDto.
                this.IPObtainWay = localConnectionInfoDto.IPObtainWay.FromDto();
                this.IPType = localConnectionInfoDto.IPType.FromDto();
                this.SubnetMaskType = localConnectionInfoDto.SubnetMaskType.FromDto();
                this.GateWayType = localConnectionInfoDto.GateWayType.FromDto();
                this.DNS1Type = localConnectionInfoDto.DNS1Type.FromDto();
                this.IP = localConnectionInfoDto.IP;
                this.GateWay = localConnectionInfoDto.GateWay;
                this.SubnetMask = localConnectionInfoDto.SubnetMask;
                this.Port = localConnectionInfoDto.Port;
                this.DNS1 = localConnectionInfoDto.DNS1;
                this.DNS2 = localConnectionInfoDto.DNS2;
                this.Ethernet2Checked = localConnectionInfoDto.Ethernet2Checked;
                this.IP2 = localConnectionInfoDto.IP2;
                this.GateWay2 = localConnectionInfoDto.GateWay2;
                this.SubnetMask2 = localConnectionInfoDto.SubnetMask2;
                this.DisplayType = localConnectionInfoDto.DisplayType.FromDto();
                // When the DTO has no ports, Ports gets an empty collection, so the handlers
                // attached afterwards always have a collection to go on.
                if (localConnectionInfoDto.Ports != null)
                {
                    // The port DTO list is turned into child PortInfo objects by
                    // PortCollection.FetchAsChild.
                    this.Ports = PortCollection.FetchAsChild(localConnectionInfoDto.Ports);
                }
                else
                {
                    this.Ports = PortCollection.CreateAsChild();
                }
                LanIP = localConnectionInfoDto.LanIP;
            }

            // Must follow the Ports assignment, because OnFetched subscribes to whichever
            // collection Ports holds at that moment.
            OnFetched();
        }

        /// <summary>
        /// 存储对象数据至数据访问层。
        /// </summary>
        /// <param name="localConnectionInfoDto">本地连接数据传输层。</param>
        public void Save(LocalConnectionInfoDto localConnectionInfoDto)
        {
            // A null target fails before any field is written.
            if (localConnectionInfoDto == null)
            {
                throw new ArgumentNullException("localConnectionInfoDto");
            }

            // Field order mirrors Child_Fetch, so each property written here is read back into the
            // same property.
            localConnectionInfoDto.IPObtainWay = this.IPObtainWay.ToDto();
            localConnectionInfoDto.IPType = this.IPType.ToDto();
            localConnectionInfoDto.SubnetMaskType = this.SubnetMaskType.ToDto();
            localConnectionInfoDto.GateWayType = this.GateWayType.ToDto();
            localConnectionInfoDto.DNS1Type = this.DNS1Type.ToDto();
            localConnectionInfoDto.IP = this.IP;
            localConnectionInfoDto.GateWay = this.GateWay;
            localConnectionInfoDto.SubnetMask = this.SubnetMask;
            localConnectionInfoDto.Port = this.Port;
            localConnectionInfoDto.DNS1 = this.DNS1;
            localConnectionInfoDto.DNS2 = this.DNS2;
            localConnectionInfoDto.Ethernet2Checked = this.Ethernet2Checked;
            localConnectionInfoDto.IP2 = this.IP2;
            localConnectionInfoDto.GateWay2 = this.GateWay2;
            localConnectionInfoDto.SubnetMask2 = this.SubnetMask2;
            localConnectionInfoDto.DisplayType = this.DisplayType.ToDto();
            // Ports is null only if neither creation path ran; in that case the DTO's port list is
            // left as it is.
            if (Ports != null)
            {
                // A missing list is created with the current port count as its capacity; an
                // existing list is passed as is to Ports.Save.
                if (localConnectionInfoDto.Ports == null)
                {
                    localConnectionInfoDto.Ports = new List<PortInfoDto>(Ports.Count);
                }
                Ports.Save(localConnectionInfoDto.Ports);
            }
            localConnectionInfoDto.LanIP = LanIP;

            localConnectionInfoDto.Version = 1;
        }

        #endregion

        #region 定位

        /// <summary>
        /// 获取定位。
        /// </summary>
        public string Location => StringParser.Parse("${res:本地连接}");

        #endregion

        #region 实现ILocalConnectionModel

        /// <summary>
        /// Hands out the live, unsorted collection as IPortModel through interface covariance,
        /// unlike the ID-ordered PortInfos view.
        /// </summary>
        IEnumerable<IPortModel> ILocalConnectionModel.Ports => Ports;

        #endregion
    }
}

/*
 * Holds one node of an OPC UA browse tree for binding and moves it to and from an OPCUANodeDto.
 * The dto constructor reads the stored form: enum fields are parsed from their names, the node id
 * from its text form, and the device address from JSON. Save writes the same fields back, with
 * enums as names and the address selector serialized to JSON. PropertyChanged is raised only for
 * BrowseName, NodeIdStr and AddressInfo. DeviceAddress is computed on each read from AddressInfo
 * and NodeClass.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using FenviDor.Hmi.Address;
using FenviDor.OPCUA;
using Newtonsoft.Json;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// OPCUA树节点类型
    /// </summary>
    public class OPCUANodeTreeItem : INotifyPropertyChanged
    {
        #region Fields
        private string _browseName;
        private NodeId _nodeId;
        private OPCUAAddressSelectorInfo _addressSelectorInfo;
        #endregion

        #region Constructors
        public OPCUANodeTreeItem()
        {
            NodeId = new NodeId();
            ChildrenNodes = new Collection<OPCUANodeTreeItem>();
        }

        /// <summary>
        /// This constructor does not create ChildrenNodes. NodeId stays null when the dto has no
        /// node id, and NodeIdStr then returns null.
        /// </summary>
        public OPCUANodeTreeItem(OPCUANodeDto dto)
        {
            BrowseName = dto.BrowseName;
            Id = dto.Id;
            ServerId = dto.ServerId;
            Organizes = dto.Organizes;
            // An empty name gives the enum's default value. A name that matches no member throws
            // InvalidCastException.
            DataType = StringConvertToEnum<OPCUAAddressDataType>(dto.DataType);
            NodeClass = StringConvertToEnum<OPCUANodeType>(dto.NodeClass);
            if (!dto.NodeId.IsNullOrEmpty())
            {
                NodeId = new NodeId(dto.NodeId);
            }
            if (!dto.DeviceAddrInfo.IsNullOrEmpty())
            {
                DeviceAddrInfo = JsonConvert.DeserializeObject<OPCUANodeDeviceAddrInfo>(dto.DeviceAddrInfo);
            }
            // AddressInfo starts as a new, empty selector. The stored text is kept unchanged in
            // AddressInfoStr and is not read into AddressInfo here.
            AddressInfo = new OPCUAAddressSelectorInfo();
            AddressInfoStr = dto.AddressInfo;
        }
        #endregion
        #region Properties

        public int Id { get; set; }

        public string BrowseName
        {
            get { return _browseName; }
            set
            {
                if (value == _browseName) return;
                _browseName = value;
                OnPropertyChanged("BrowseName");
            }
        }

        public string NodeIdStr
        {
            get { return NodeId?.Format(); }
            // Setting the text parses it and assigns through NodeId, so listeners get a NodeIdStr
            // change notice.
            set { NodeId = NodeId.Parse(value); }
        }

        public NodeId NodeId
        {
            get { return _nodeId; }
            set
            {
                if (value == _nodeId) return;
                _nodeId = value;
                // The notice uses the name NodeIdStr because bindings show the node id in its text
                // form.
                OnPropertyChanged("NodeIdStr");
            }
        }

        public string Organizes { get; set; }

        public string ServerId { get; set; }

        public OPCUANodeType NodeClass { get; set; }

        public OPCUAAddressDataType DataType { get; set; }

        public string AddressInfoStr { get; set; }

        public OPCUAAddressSelectorInfo AddressInfo
        {
            get { return _addressSelectorInfo; }
            set
            {
                if (value == _addressSelectorInfo) return;
                _addressSelectorInfo = value;
                OnPropertyChanged("AddressInfo");
            }
        }

        public AddressInfo DeviceAddress
        {
            // Returns null unless AddressInfo is set and the node is a Variable. Otherwise it
            // returns the bit address when ConditionModel is Bit and the word address in every
            // other case.
            get { return AddressInfo != null && NodeClass == OPCUANodeType.Variable ? AddressInfo.ConditionModel == AddressType.Bit ? (AddressInfo.BitAddressInfo) : AddressInfo.WordAddressInfo : null; }
        }

        public OPCUANodeDeviceAddrInfo DeviceAddrInfo { get; set; }

        public Collection<OPCUANodeTreeItem> ChildrenNodes { get; set; }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        protected internal virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so a listener that unsubscribes between the
            // null check and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Methods

        public void Save(OPCUANodeDto dto)
        {
            dto.BrowseName = BrowseName;
            dto.Id = Id;
            dto.ServerId = ServerId;
            dto.Organizes = Organizes;
            // Enums are written by member name, which is the form StringConvertToEnum reads back
            // in the dto constructor.
            dto.DataType = DataType.ToString();
            dto.NodeClass = NodeClass.ToString();
            dto.NodeId = NodeIdStr;
            // When AddressInfo is null, dto.AddressInfo and dto.DeviceAddrInfo keep whatever
            // values they already had.
            if (AddressInfo != null)
            {
                var addressInfo = new OPCUAAddressInfoDto();
                AddressInfo.Save(addressInfo);
                dto.AddressInfo = JsonConvert.SerializeObject(addressInfo);
                // Uses the same bit-or-word choice as DeviceAddress, but without the Variable node
                // check.
                var deviceAddress = AddressInfo.ConditionModel == AddressType.Bit
                    ? AddressInfo.BitAddressInfo
                    : AddressInfo.WordAddressInfo;
                dto.DeviceAddrInfo = JsonConvert.SerializeObject(new OPCUANodeDeviceAddrInfo(deviceAddress));
            }
        }

        public static T StringConvertToEnum<T>(string str)
        {
            if (str.IsNullOrEmpty()) return default(T);
            try
            {
                // Enum.Parse is case-sensitive and also accepts a numeric string. For example,
                // "Variable" becomes OPCUANodeType.Variable.
                return (T)System.Enum.Parse(typeof(T), str);
            }
            catch
            {
                throw new System.InvalidCastException("Error string convert to enum T : " + str);
            }
        }

        private OPCUAAddressInfoDto DeserializeAddressInfo(string addressInfo)
        {
            return addressInfo.IsNullOrEmpty() ? null : JsonConvert.DeserializeObject<OPCUAAddressInfoDto>(addressInfo);
        }
        #endregion
    }
}

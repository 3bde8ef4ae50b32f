/*
 * Holds the address browser's saved settings as CSLA managed properties and converts them to and
 * from one XML element with an attribute per property. Instances come only from DataPortal child
 * creation or fetch, since the constructor is private. Child_Fetch parses each attribute by name.
 * SaveToXml passes the element built by GetXml to a sink supplied by the caller and then runs a
 * child update. The attribute names in Child_Fetch and GetXml must match: a missing attribute
 * makes Attribute return null, and the parse then throws.
 */
using System;
using Csla;
using FenviDor.Hmi.Address;
using System.Xml.Linq;
using FenviDor.Model;

namespace FenviDor.AddressBrowser
{
    /// <summary>
    /// Saved by name through Convert.ToString and read back with Enum.Parse, so renaming a member
    /// breaks existing config files, while its number does not appear in them.
    /// </summary>
    public enum AddressShowType
    {
        /// <summary>
        /// 展示具体址
        /// </summary>
        NormalAddress = 0,
        /// <summary>
        /// 展示地址标签
        /// </summary>
        LabelAddress = 1
    }

    [Serializable]
    public class CommonConfigInfo : ProjectModelBase<CommonConfigInfo>
    {
        #region definitions

        /// <summary>
        /// Each registration's lambda names the property whose value GetProperty and SetProperty
        /// keep for it.
        /// </summary>
        public static readonly PropertyInfo<Guid> DeviceIDProperty = RegisterProperty<Guid>(c => c.DeviceID);

        public static readonly PropertyInfo<AddressType> AddressTypeProperty = RegisterProperty<AddressType>(c => c.AddressType);

        /// <summary>
        /// The view model reads and sets RegisterID on its AddressConditionInfo, which is
        /// synchronised with this property.
        /// </summary>
        public static readonly PropertyInfo<uint> RegisterIdProperty = RegisterProperty<uint>(c => c.RegisterID);

        public static readonly PropertyInfo<bool> IsStationIDProperty = RegisterProperty<bool>(c => c.IsStationID);

        public static readonly PropertyInfo<uint> StationIDProperty = RegisterProperty<uint>(c => c.StationID);

        public static readonly PropertyInfo<uint> FirstAddressProperty = RegisterProperty<uint>(c => c.FirstAddress);

        public static readonly PropertyInfo<int> SubIndexProperty = RegisterProperty<int>(c => c.SubIndex);

        public static readonly PropertyInfo<bool> IsFoldingProperty = RegisterProperty<bool>(c => c.IsFolding);

        public static readonly PropertyInfo<bool> IsListAllProperty = RegisterProperty<bool>(c => c.IsListAll);

        public static readonly PropertyInfo<AddressShowType> AddressShowTypeProperty = RegisterProperty<AddressShowType>(c => c.AddressShowType);

        #endregion


        #region property

        public Guid DeviceID
        {
            get { return GetProperty(DeviceIDProperty); }
            set { SetProperty(DeviceIDProperty, value); }
        }

        public AddressType AddressType
        {
            get { return GetProperty(AddressTypeProperty); }
            set
            {
                SetProperty(AddressTypeProperty, value);
                
            }
        }

        public uint RegisterID
        {
            get { return GetProperty(RegisterIdProperty); }
            set { SetProperty(RegisterIdProperty, value); }
        }

        public bool IsStationID
        {
            get { return GetProperty(IsStationIDProperty); }
            set { SetProperty(IsStationIDProperty, value); }
        }

        public uint StationID
        {
            get { return GetProperty(StationIDProperty); }
            set { SetProperty(StationIDProperty, value); }
        }

        public uint FirstAddress
        {
            get { return GetProperty(FirstAddressProperty); }
            set
            {
                SetProperty(FirstAddressProperty, value);
            }
        }

        public int SubIndex
        {
            get { return GetProperty(SubIndexProperty); }
            set
            {
                SetProperty(SubIndexProperty, value);
                
            }
        }

        public bool IsFolding
        {
            get { return GetProperty(IsFoldingProperty); }
            set { SetProperty(IsFoldingProperty, value); }
        }

        public bool IsListAll
        {
            get { return GetProperty(IsListAllProperty); }
            set { SetProperty(IsListAllProperty, value); }
        }

        public AddressShowType AddressShowType
        {
            get { return GetProperty(AddressShowTypeProperty); }
            set { SetProperty(AddressShowTypeProperty, value); }
        }

        #endregion

        #region constructor

        /// <summary>
        /// Private so that instances come through the DataPortal factory methods below.
        /// </summary>
        private CommonConfigInfo()
        { }



        #endregion

        #region data access

        #region child

        /// <summary>
        /// A new child keeps default values, including Guid.Empty for DeviceID, which LoadModel
        /// replaces with the first known device.
        /// </summary>
        public static CommonConfigInfo CreateAsChild()
        {
            return DataPortal.CreateChild<CommonConfigInfo>();
        }

        /// <summary>
        /// DataPortal passes the element on to Child_Fetch.
        /// </summary>
        public static CommonConfigInfo FetchAsChild(XElement element)
        {
            return DataPortal.FetchChild<CommonConfigInfo>(element);
        }

        private void Child_Fetch(XElement element)
        {
            // Properties are set without rule or authorization checks while the stored values are
            // loaded.
            using (BypassPropertyChecks)
            {

                // Guid.Parse accepts the hyphenated form written by Convert.ToString in GetXml.
                DeviceID = Guid.Parse(element.Attribute("DeviceID").Value);


                // Enum.Parse without ignoreCase requires the exact member name that GetXml writes.
                AddressType = (AddressType)Enum.Parse(typeof(AddressType), element.Attribute("AddressType").Value);

                // Boolean.Parse accepts the "True" and "False" text that Convert.ToString
                // produces.
                IsStationID = Boolean.Parse(element.Attribute("IsStationID").Value);
                StationID = uint.Parse(element.Attribute("StationID").Value);

                RegisterID = uint.Parse(element.Attribute("RegisterID").Value);
                // SubIndex is stored as an int, unlike the unsigned IDs and addresses, so negative
                // text parses here.
                SubIndex = Int32.Parse(element.Attribute("SubIndex").Value);

                IsFolding = Boolean.Parse(element.Attribute("IsFolding").Value);
                IsListAll = Boolean.Parse(element.Attribute("IsListAll").Value);
                FirstAddress = uint.Parse(element.Attribute("FirstAddress").Value);

                AddressShowType = (AddressShowType)Enum.Parse(typeof(AddressShowType), element.Attribute("AddressShowType").Value);
            }

        }

        /// <summary>
        /// The element is handed to the sink before UpdateChild runs. The config class passes its
        /// root's Add as the sink.
        /// </summary>
        public void SaveToXml(Action<XElement> saveFunc)
        {
            saveFunc(GetXml());
            DataPortal.UpdateChild(this);
        }

        private XElement GetXml()
        {
            // Attribute order here differs from the read order in Child_Fetch, which is harmless
            // because every attribute is looked up by name.
            return new XElement("CommonConfigInfo",
                new XAttribute("DeviceID", Convert.ToString(DeviceID)),
                new XAttribute("AddressType", Convert.ToString(AddressType)),
                new XAttribute("IsStationID", Convert.ToString(IsStationID)),
                new XAttribute("StationID", Convert.ToString(StationID)),
                new XAttribute("IsFolding", Convert.ToString(IsFolding)),
                new XAttribute("IsListAll", Convert.ToString(IsListAll)),
                new XAttribute("AddressShowType", Convert.ToString(AddressShowType)),
                new XAttribute("RegisterID", Convert.ToString(RegisterID)),
                new XAttribute("FirstAddress", Convert.ToString(FirstAddress)),
                new XAttribute("SubIndex", Convert.ToString(SubIndex))

                );
        }

        #endregion


        #endregion

    }
}

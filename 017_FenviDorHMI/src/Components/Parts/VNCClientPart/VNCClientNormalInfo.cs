/*
 * Model for a VNC client part's general settings: a start address and, for the IP address, port
 * and password, a type value plus both a literal value and a NewAddressInfo address. The resolver
 * arrives through the constructor. Load then stores the data and the device and address-label
 * services, copies the plain values, and builds each address through the resolver from the
 * matching data field. HandlePropertyChangedEvent lets an outside caller raise PropertyChanged for
 * one of these properties, which the view model uses when a nested address changes. Load must run
 * before the address properties are read, since they stay unset until then.
 */
using Csla;
using Csla.Core;
using System;
using System.Net;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Model;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Models.Components.Parts.VNCClientPart;

namespace FenviDor.Hmi.Components.Parts.VNCClientPart
{
    public class VNCClientNormalInfo : DataModelBase<VNCClientNormalInfo, VNCClientNormalData>
    {
        /// <summary>
        /// Used only inside Load to create the NewAddressInfo instances; it is not tied to any one
        /// data object.
        /// </summary>
        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// Set by Load and kept, so callers can reach the services the addresses were loaded with.
        /// </summary>
        public IDeviceService DeviceService { get; private set; }
        public IAddressLabelService AddressLabelService { get; private set; }
        /// <summary>
        /// 见 <see cref="StartAddressProperty"/>。
        /// </summary>
        public static readonly PropertyInfo<NewAddressInfo> StartAddressProperty = RegisterProperty<NewAddressInfo>(c => c.StartAddress);
        public NewAddressInfo StartAddress
        {
            get { return GetProperty(StartAddressProperty); }
            set { SetProperty(StartAddressProperty, value); }
        }
        public static readonly PropertyInfo<Common.VariableType> IPAddressTypeProperty = RegisterProperty<Common.VariableType>(c => c.IPAddressType);
        public Common.VariableType IPAddressType
        {
            get => GetProperty(IPAddressTypeProperty);
            set => SetProperty(IPAddressTypeProperty, value);
        }

        public static readonly PropertyInfo<IPAddress> IPAddressTextProperty = RegisterProperty<IPAddress>(c => c.IPAddressText);
        public IPAddress IPAddressText
        {
            get { return GetProperty(IPAddressTextProperty); }
            set { SetProperty(IPAddressTextProperty, value); }
        }

        public static readonly PropertyInfo<NewAddressInfo> IPAddressProperty = RegisterProperty<NewAddressInfo>(c => c.IPAddress);
        public NewAddressInfo IPAddress
        {
            get { return GetProperty(IPAddressProperty); }
            set { SetProperty(IPAddressProperty, value); }
        }

        public static readonly PropertyInfo<Common.VariableType> PortTypeProperty = RegisterProperty<Common.VariableType>(c => c.PortType);
        public Common.VariableType PortType
        {
            get { return GetProperty(PortTypeProperty); }
            set { SetProperty(PortTypeProperty, value); }
        }

        public static readonly PropertyInfo<uint> PortNumProperty = RegisterProperty<uint>(c => c.PortNum);
        public uint PortNum
        {
            get { return GetProperty(PortNumProperty); }
            set { SetProperty(PortNumProperty, value); }
        }

        public static readonly PropertyInfo<NewAddressInfo> PortAddressProperty = RegisterProperty<NewAddressInfo>(c => c.PortAddress);
        public NewAddressInfo PortAddress
        {
            get { return GetProperty(PortAddressProperty); }
            set { SetProperty(PortAddressProperty, value); }
        }

        public static readonly PropertyInfo<Common.VariableType> PasswordTypeProperty = RegisterProperty<Common.VariableType>(c => c.PasswordType);
        public Common.VariableType PasswordType
        {
            get { return GetProperty(PasswordTypeProperty); }
            set { SetProperty(PasswordTypeProperty, value); }
        }

        public static readonly PropertyInfo<string> PasswordTextProperty = RegisterProperty<string>(c => c.PasswordText);
        public string PasswordText
        {
            get { return GetProperty(PasswordTextProperty); }
            set { SetProperty(PasswordTextProperty, value); }
        }

        public static readonly PropertyInfo<NewAddressInfo> PasswordAddressProperty = RegisterProperty<NewAddressInfo>(c => c.PasswordAddress);
        public NewAddressInfo PasswordAddress
        {
            get { return GetProperty(PasswordAddressProperty); }
            set { SetProperty(PasswordAddressProperty, value); }
        }

        public VNCClientNormalInfo([NotNull]IDependencyResolver resolver)
        {
            // A null resolver fails here rather than later inside Load.
            _resolver = resolver ?? throw new ArgumentNullException("resolver");
        }

        /// <summary>
        /// Returns this so a resolved instance can be created and loaded in one expression. The
        /// arguments are checked in order, so a null deviceService throws after Data has already
        /// been replaced but before any setting property is touched.
        /// </summary>
        public VNCClientNormalInfo Load([NotNull]VNCClientNormalData data, [NotNull]IDeviceService deviceService, [NotNull]IAddressLabelService addressLabelService)
        {
            Data = data ?? throw new ArgumentNullException("data");
            DeviceService = deviceService ?? throw new ArgumentNullException("deviceService");
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException("addressLabelService");

            // Values are loaded under BypassPropertyChecks so they count as existing state rather
            // than as user edits.
            using(BypassPropertyChecks)
            {
                // The start address passes false as the fifth Load argument, where the three other
                // addresses pass true. It uses BINARO like the IP and password addresses;
                // PortAddress alone uses DUINTEGER.
                StartAddress = _resolver.Resolve<NewAddressInfo>().Load(data.StartAddress, deviceService, addressLabelService, FenviDor.Models.HMI.DataTypeCase.BINARO, false, true);
                IPAddressType = data.IPAddressType;
                IPAddressText = data.IPAddressText;
                IPAddress = _resolver.Resolve<NewAddressInfo>().Load(data.IPAddress, deviceService, addressLabelService, FenviDor.Models.HMI.DataTypeCase.BINARO, true, true);
                // Set after Load on the returned instance, so the IP address's data type stays
                // non-editable whatever Load left it as. PortAddress is not restricted this way.
                IPAddress.IsDataTypeEditable = false;
                PortType = data.PortType;
                PortNum = data.PortNum;
                PortAddress = _resolver.Resolve<NewAddressInfo>().Load(data.PortAddress, deviceService, addressLabelService, FenviDor.Models.HMI.DataTypeCase.DUINTEGER, true, true);
                PasswordType = data.PasswordType;
                PasswordText = data.PasswordText;
                PasswordAddress = _resolver.Resolve<NewAddressInfo>().Load(data.PasswordAddress, deviceService, addressLabelService, FenviDor.Models.HMI.DataTypeCase.BINARO, true, true);
                PasswordAddress.IsDataTypeEditable = false;
            }


            return this;
        }
        
        /// <summary>
        /// Raises CSLA's PropertyChanged for the given managed property even though its value, a
        /// NewAddressInfo reference, has not changed. For example, an edit inside PortAddress can
        /// be reported as PortAddressProperty.
        /// </summary>
        public void HandlePropertyChangedEvent(IPropertyInfo propertyInfo)
        {
            OnPropertyChanged(propertyInfo);
        }
    }
}

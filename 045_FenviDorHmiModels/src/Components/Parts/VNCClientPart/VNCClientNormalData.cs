namespace FenviDor.Hmi.Models.Components.Parts.VNCClientPart
{
    using System;
    using System.Net;
    using Csla;
    using Torvoto.Annotations;
    using FenviDor.Components.Parts.VNCClientPart;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Common;
    using FenviDor.Hmi.Components.Parts.VNCClientPart;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Common;
    using Reversible;

    /// <summary>
    /// The data for <see cref="VNCClientNormalModel" />.
    /// </summary>
    /// <remarks>
    /// This object represents the data behavior.
    /// Any oprrations related to data must use this object to finish them.
    /// </remarks>
    [Serializable]
    public class VNCClientNormalData : ReversableBusinessBase<VNCClientNormalData>,
        IVNCClientNormalModel
    {
        #region DataProperty

        /// <summary>
        /// Manages the value of specified property measured by
        /// <see cref="IVNCClientNormalModel.StartAddress"/> in this instance.
        /// </summary>
        /// <value>The manege information of the specified property.</value>
        public static readonly PropertyInfo<AddressData> StartAddressProperty =
            RegisterProperty<AddressData>(c => c.StartAddress, RelationshipTypes.Child);

        /// <inheritdoc cref="P:FenviDor.Hmi.Components.Parts.VNCClientPart.IVNCClientNormalModel.StartAddress" />
        public AddressData StartAddress
        {
            get => GetProperty(StartAddressProperty);

            set => SetProperty(StartAddressProperty, value);
        }

        /// <summary>
        /// Manages the value of specified property measured by
        /// <see cref="IVNCClientNormalModel.IPAddressType"/> in this instance.
        /// </summary>
        /// <value>The manege information of the specified property.</value>
        public static readonly PropertyInfo<VariableType> IPAddressTypeProperty =
            RegisterProperty<VariableType>(c => c.IPAddressType, RelationshipTypes.Child);

        /// <inheritdoc cref="P:FenviDor.Hmi.Components.Parts.VNCClientPart.IVNCClientNormalModel.IPAddressType" />
        public VariableType IPAddressType
        {
            get => GetProperty(IPAddressTypeProperty);

            set => SetProperty(IPAddressTypeProperty, value);
        }

        /// <summary>
        /// Manages the value of specified property measured by
        /// <see cref="IVNCClientNormalModel.IPAddressText"/> in this instance.
        /// </summary>
        /// <value>The manege information of the specified property.</value>
        public static readonly PropertyInfo<IPAddress> IPAddressTextProperty =
            RegisterProperty<IPAddress>(c => c.IPAddressText, RelationshipTypes.Child);

        /// <inheritdoc cref="P:FenviDor.Hmi.Components.Parts.VNCClientPart.IVNCClientNormalModel.IPAddressText" />
        public IPAddress IPAddressText
        {
            get => GetProperty(IPAddressTextProperty);

            set => SetProperty(IPAddressTextProperty, value);
        }

        /// <summary>
        /// Manages the value of specified property measured by
        /// <see cref="IVNCClientNormalModel.IPAddress"/> in this instance.
        /// </summary>
        /// <value>The manege information of the specified property.</value>
        public static readonly PropertyInfo<AddressData> IPAddressProperty =
            RegisterProperty<AddressData>(c => c.IPAddress, RelationshipTypes.Child);

        /// <inheritdoc cref="P:FenviDor.Hmi.Components.Parts.VNCClientPart.IVNCClientNormalModel.IPAddress" />
        public AddressData IPAddress
        {
            get => GetProperty(IPAddressProperty);

            set => SetProperty(IPAddressProperty, value);
        }

        /// <summary>
        /// Manages the value of specified property measured by
        /// <see cref="IVNCClientNormalModel.PortType"/> in this instance.
        /// </summary>
        /// <value>The manege information of the specified property.</value>
        public static readonly PropertyInfo<VariableType> PortTypeProperty =
            RegisterProperty<VariableType>(c => c.PortType, RelationshipTypes.Child);

        /// <inheritdoc cref="P:FenviDor.Hmi.Components.Parts.VNCClientPart.IVNCClientNormalModel.PortType" />
        public VariableType PortType
        {
            get => GetProperty(PortTypeProperty);

            set => SetProperty(PortTypeProperty, value);
        }

        /// <summary>
        /// Manages the value of specified property measured by
        /// <see cref="IVNCClientNormalModel.PortNum"/> in this instance.
        /// </summary>
        /// <value>The manege information of the specified property.</value>
        public static readonly PropertyInfo<uint> PortNumProperty =
            RegisterProperty<uint>(c => c.PortNum, RelationshipTypes.Child);

        /// <inheritdoc cref="P:FenviDor.Hmi.Components.Parts.VNCClientPart.IVNCClientNormalModel.PortNum" />
        public uint PortNum
        {
            get => GetProperty(PortNumProperty);

            set => SetProperty(PortNumProperty, value);
        }

        /// <summary>
        /// Manages the value of specified property measured by
        /// <see cref="IVNCClientNormalModel.PortAddress"/> in this instance.
        /// </summary>
        /// <value>The manege information of the specified property.</value>
        public static readonly PropertyInfo<AddressData> PortAddressProperty =
            RegisterProperty<AddressData>(c => c.PortAddress, RelationshipTypes.Child);

        /// <inheritdoc cref="P:FenviDor.Hmi.Components.Parts.VNCClientPart.IVNCClientNormalModel.PortAddress" />
        public AddressData PortAddress
        {
            get => GetProperty(PortAddressProperty);

            set => SetProperty(PortAddressProperty, value);
        }

        /// <summary>
        /// Manages the value of specified property measured by
        /// <see cref="IVNCClientNormalModel.PasswordType"/> in this instance.
        /// </summary>
        /// <value>The manege information of the specified property.</value>
        public static readonly PropertyInfo<VariableType> PasswordTypeProperty =
            RegisterProperty<VariableType>(c => c.PasswordType, RelationshipTypes.Child);

        /// <inheritdoc cref="P:FenviDor.Hmi.Components.Parts.VNCClientPart.IVNCClientNormalModel.PasswordType" />
        public VariableType PasswordType
        {
            get => GetProperty(PasswordTypeProperty);

            set => SetProperty(PasswordTypeProperty, value);
        }

        /// <summary>
        /// Manages the value of specified property measured by
        /// <see cref="IVNCClientNormalModel.PasswordText"/> in this instance.
        /// </summary>
        /// <value>The manege information of the specified property.</value>
        public static readonly PropertyInfo<string> PasswordTextProperty =
            RegisterProperty<string>(c => c.PasswordText, RelationshipTypes.Child);

        /// <inheritdoc cref="P:FenviDor.Hmi.Components.Parts.VNCClientPart.IVNCClientNormalModel.PasswordText" />
        public string PasswordText
        {
            get => GetProperty(PasswordTextProperty);

            set => SetProperty(PasswordTextProperty, value);
        }

        /// <summary>
        /// Manages the value of specified property measured by
        /// <see cref="IVNCClientNormalModel.PasswordAddress"/> in this instance.
        /// </summary>
        /// <value>The manege information of the specified property.</value>
        public static readonly PropertyInfo<AddressData> PasswordAddressProperty =
            RegisterProperty<AddressData>(c => c.PasswordAddress, RelationshipTypes.Child);

        /// <inheritdoc cref="P:FenviDor.Hmi.Components.Parts.VNCClientPart.IVNCClientNormalModel.PasswordAddress" />
        public AddressData PasswordAddress
        {
            get => GetProperty(PasswordAddressProperty);

            set => SetProperty(PasswordAddressProperty, value);
        }

        /// <inheritdoc />
        INewAddress IVNCClientNormalModel.StartAddress => StartAddress;

        /// <inheritdoc />
        INewAddress IVNCClientNormalModel.IPAddress => IPAddress;

        /// <inheritdoc />
        INewAddress IVNCClientNormalModel.PortAddress => PortAddress;

        /// <inheritdoc />
        INewAddress IVNCClientNormalModel.PasswordAddress => PasswordAddress;

        #endregion DataProperty

        /// <summary>
        /// Initializes a new instance of the <see cref="VNCClientNormalData" /> class.
        /// </summary>
        public VNCClientNormalData()
        {
        }

        /// <summary>
        /// Initializes an instance of the <see cref="VNCClientNormalData" /> class
        /// via the specified dto.
        /// </summary>
        /// <param name="dto">The dto to be used to set data.</param>
        public VNCClientNormalData([NotNull] VNCClientNormalDto dto) : base()
        {
            if (dto == null) throw new ArgumentNullException(nameof(dto));
            // Property checks are bypassed while loading so that the stored values are taken as
            // they are and no rules run on a half-filled object.
            using (BypassPropertyChecks)
            {
                // Every address is built from the dto even when its setting is a fixed value, so
                // switching back to a variable keeps the earlier address.
                StartAddress = new AddressData(dto.StartAddress);
                IPAddressType = dto.IPAddressType.FromDto();
                // The fixed IP and password are kept even when the matching setting is read from a
                // variable, so both forms survive a save and reload.
                IPAddressText = dto.IPAddressText;
                IPAddress = new AddressData(dto.IPAddress);
                PortType = dto.PortType.FromDto();
                // The port is an unsigned number; the range of a valid port is not enforced here.
                PortNum = dto.PortNum;
                PortAddress = new AddressData(dto.PortAddress);
                PasswordType = dto.PasswordType.FromDto();
                PasswordText = dto.PasswordText;
                PasswordAddress = new AddressData(dto.PasswordAddress);
            }
        }

        /// <summary>
        /// Saves the information of the specified <see cref="VNCClientNormalData"/> instance to a dto.
        /// </summary>
        /// <returns>The dto containing the information.</returns>
        [NotNull]
        public VNCClientNormalDto SaveTo()
        {
            // The save writes every field regardless of the variable types, mirroring the loading
            // constructor; a field added to one must be added to the other or it is lost on a
            // round trip.
            return new VNCClientNormalDto()
            {
                StartAddress = StartAddress.SaveTo(),
                IPAddressType = IPAddressType.ToDto(),
                IPAddressText = IPAddressText,
                IPAddress = IPAddress.SaveTo(),
                PortType = PortType.ToDto(),
                PortNum = PortNum,
                PortAddress = PortAddress.SaveTo(),
                PasswordType = PasswordType.ToDto(),
                PasswordText = PasswordText,
                PasswordAddress = PasswordAddress.SaveTo(),
            };
        }
    }
}

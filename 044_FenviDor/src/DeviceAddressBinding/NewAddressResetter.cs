/*
 * Walks every address property of the given graphics and rewrites each address in place so that it
 * refers to a device of the current project. Execute asks the descriptor provider for each
 * graphic's descriptor, flattens the effective properties and hands each one to Fix. Fix drops
 * label and station binding, then asks the device addition for the stored device's type and PLC
 * ID, and chooses the new device and register from that type. The injected device service supplies
 * the local device, while the current project's device service maps the PLC ID to a device.
 * Nothing is written back through the descriptors; every change is made on the objects GetValue
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesign.GraphicsClipboard.Addition;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Descriptor;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Services;
using PasteOperations;

namespace DeviceAddressBinding
{
    /// <summary>
    /// 图元绑定地址信息修复工具。
    /// </summary>
    internal class NewAddressResetter : OperationBase
    {
        #region Fields

        /// <summary>
        /// Only the reference is kept, so the sequence is enumerated when Execute runs, not at
        /// construction.
        /// </summary>
        private readonly IEnumerable<IGraphic> _graphics;
        /// <summary>
        /// Stored as object and cast back to IDeviceAddition where used; the constructor accepts
        /// only an IDeviceAddition, so those casts hold.
        /// </summary>
        private readonly object _deviceAddition;
        /// <summary>
        /// Used only for the local device ID; PLC-ID matching in Fix goes through the current
        /// project's device service instead.
        /// </summary>
        private readonly object _deviceService;
        private readonly IPropertiesDescriptorProvider<INewAddress> _addressesDescriptorProvider;

        #endregion

        #region Constructors

        /// <summary>
        /// 新建一个地址绑定修复工具实例。
        /// </summary>
        /// <param name="graphics">图元集合。</param>
        /// <param name="deviceAddition"><see cref="IDeviceAddition"/></param>
        /// <param name="deviceService"><see cref="IDeviceService"/></param>
        /// <param name="addressesDescriptorProvider"><see cref="IPropertiesDescriptorProvider{TProperty}"/></param>
        public NewAddressResetter([NotNull] IEnumerable<IGraphic> graphics, [NotNull] IDeviceAddition deviceAddition,
            [NotNull]IDeviceService deviceService, [NotNull] IPropertiesDescriptorProvider<INewAddress> addressesDescriptorProvider)
        {
            // Null arguments fail at construction rather than later inside Execute.
            if (graphics == null) throw new ArgumentNullException("graphics");
            if (deviceAddition == null) throw new ArgumentNullException("deviceAddition");
            if (deviceService == null) throw new ArgumentNullException("deviceService");
            if (addressesDescriptorProvider == null) throw new ArgumentNullException("addressesDescriptorProvider");

            _graphics = graphics;
            _deviceAddition = deviceAddition;
            _deviceService = deviceService;
            _addressesDescriptorProvider = addressesDescriptorProvider;
        }

        #endregion

        #region Protected Override Methods

        /// <summary>
        /// 执行实际工作
        /// </summary>
        protected override void Execute()
        {
            // Select maps each graphic to its descriptor and SelectMany flattens their effective
            // properties, so Fix runs once per address property, graphic by graphic.
            foreach (var descriptor in _graphics.Select(GetDescriptor).SelectMany(addressesDescriptor => addressesDescriptor.GetEffectiveProperties()))
            {
                Fix(descriptor);
            }
        }

        private IPropertiesDescriptor<INewAddress> GetDescriptor(IGraphic graphic)
        {
            return _addressesDescriptorProvider.GetDescriptor(graphic);
        }

        private void Fix(IPropertyDescriptor<INewAddress> descriptor)
        {
            // Null when there is no current project; then no PLC ID can match and PLC-family
            // addresses fall back to the local device.
            var deviceService = HmiServices.ProjectService.CurrentProject?.Services.DeviceService;
            INewAddress address = descriptor.GetValue();
            // Addresses with no value or no raw data are left untouched.
            if (address?.Raw == null) return;

            // Label and station bindings are dropped here, since a pasted address is rebound by
            // device and register. The label is dropped through AddressData, the model's writable
            // form of INewAddress (the interface, with its read-only wrapper, has no setters).
            var writable = address as FenviDor.Hmi.Models.Address.AddressData;
            if (writable != null && writable.IsLabelAddress) writable.IsLabelAddress = false;

            // The label ID is cleared even if IsLabelAddress was already false; for values that
            // are not AddressData neither label field changes.
            if (writable != null) writable.AddressLabelId = Guid.Empty;
            if (address.Raw.UseStationAddress) address.Raw.UseStationAddress = false;
            // An address with no device ID, or an empty one, stops here after the label and
            // station flags are cleared, and keeps its register.
            if (!address.Raw.DeviceId.HasValue || address.Raw.DeviceId.Value.IsEmpty()) return;

            // Type and PLC ID are both read from the stored device ID before the switch overwrites
            // it.
            DeviceType deviceType = ((IDeviceAddition)_deviceAddition).GetDeviceType(address.Raw.DeviceId.Value);

            int plcId = ((IDeviceAddition)_deviceAddition).GetPlcId(address.Raw.DeviceId.Value);
            // Fallback register: LW for Memory addresses, LB for all others; used by Local and by
            // unmatched PLC-family addresses.
            uint localRegisterId = Convert.ToUInt32(address.AddressType == AddressType.Memory
                ? LocalRegisterID.LW
                : LocalRegisterID.LB);

            // Guid.Empty means no device of the current project was found for this PLC ID, or
            // there is no project; the PLC-family branch then falls back to the local device.
            Guid deviceIdForCurrentProject = deviceService?.GetDeviceIdByPlcId(plcId) ?? Guid.Empty;

            // With no register identity the ID becomes 0 and the width comes from the address
            // type: Memory gives Word, any other type gives Bit.
            int registerId = address.Raw.RegisterId.HasValue ? (int)address.Raw.RegisterId.Value.Id : 0;
            // registerId and addressWidthType are used only by the PLC-family branch when a device
            // matched.
            AddressWidthType addressWidthType = address.Raw.RegisterId.HasValue
                ? address.Raw.RegisterId.Value.AddressWidthType
                : address.AddressType == AddressType.Memory
                    ? AddressWidthType.Word
                    : AddressWidthType.Bit;

            // A device type not listed below throws ArgumentOutOfRangeException, which propagates
            // out of Execute and stops the remaining properties.
            switch (deviceType)
            {
                // Another panel's (EthernetHMI) addresses move to the local device but keep their register.
                case DeviceType.EthernetHMI:
                    address.Raw.DeviceId = ((IDeviceService)_deviceService).GetLocalDeviceId();
                    break;
                case DeviceType.Local:
                    address.Raw.DeviceId = ((IDeviceService)_deviceService).GetLocalDeviceId();
                    // For Local, the register is always replaced by the local LW or LB register ID,
                    // whatever register was stored before.
                    address.Raw.RegisterId = new RegisterIdentity(localRegisterId,
                        address.AddressType == AddressType.Memory
                            ? AddressWidthType.Word
                            : AddressWidthType.Bit);
                    break;
                case DeviceType.COM:
                case DeviceType.EthernetPLC:
                case DeviceType.InternetPLC:
                case DeviceType.EthernetService:
                case DeviceType.PLC:
                case DeviceType.PLCModel:
                case DeviceType.Modbus:
                case DeviceType.CnsPC:
                case DeviceType.OmronPC:
                case DeviceType.PanasonicPC:
                case DeviceType.CodesysModbusTcp:
                case DeviceType.CodesysModbusRtu:
                case DeviceType.KeyenceModbusTcp:
                case DeviceType.RS485:
                    // Example: a Memory address on a Modbus device whose PLC ID has no device in
                    // the current project gets the local device and an LW register of Word width;
                    // if a device matches, it gets that device and keeps its register ID and
                    // width.
                    address.Raw.DeviceId = deviceIdForCurrentProject == Guid.Empty
                        ? ((IDeviceService)_deviceService).GetLocalDeviceId()
                        : deviceIdForCurrentProject;
                    address.Raw.RegisterId = deviceIdForCurrentProject == Guid.Empty
                        ? new RegisterIdentity(localRegisterId,
                            address.AddressType == AddressType.Memory
                                ? AddressWidthType.Word
                                : AddressWidthType.Bit)
                        : new RegisterIdentity((uint)registerId, addressWidthType);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion
    }
}

/*
 * Applies the same rebinding to IAddressInfo values, whose device, register and label fields are
 * set directly. Execute flattens every graphic's effective address properties, and Fix repairs
 * each one in place. A label binding survives when its label still exists in the current project:
 * only the tag name is cleared and the rest of the address is left alone. Otherwise label and
 * station binding are dropped, and the device and register are chosen from the stored device's
 * type, with the local device and the local LW/LB register as fallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesign.GraphicsClipboard.Addition;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Descriptor;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using PasteOperations;

namespace FenviDor.GraphicsDesigner.Page.PageClipboardItems.Address
{
    /// <summary>
    /// 图元地址信息修复工具。
    /// </summary>
    internal class AddressInfoResetter : OperationBase
    {
        #region Fields

        private readonly IEnumerable<IGraphic> _graphics;
        /// <summary>
        /// Stored as object and cast back to IDeviceAddition where used; the constructor accepts
        /// only that type, so those casts hold.
        /// </summary>
        private readonly object _deviceAddition;
        /// <summary>
        /// Used only for the local device ID; label lookups and PLC-ID matching use the current
        /// project's services instead.
        /// </summary>
        private readonly object _deviceService;
        private readonly IPropertiesDescriptorProvider<IAddressInfo> _addressesDescriptorProvider;

        #endregion

        #region Constructors

        /// <summary>
        /// 新建一个地址绑定修复工具实例。
        /// </summary>
        /// <param name="graphics">图元集合。</param>
        /// <param name="deviceAddition"><see cref="IDeviceAddition"/></param>
        /// <param name="deviceService"><see cref="IDeviceService"/></param>
        /// <param name="addressesDescriptorProvider"><see cref="IPropertiesDescriptorProvider{TProperty}"/></param>
        public AddressInfoResetter([NotNull] IEnumerable<IGraphic> graphics, [NotNull] IDeviceAddition deviceAddition,
            [NotNull]IDeviceService deviceService, [NotNull] IPropertiesDescriptorProvider<IAddressInfo> addressesDescriptorProvider)
        {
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
            // Fix runs once per effective address property of every graphic, in graphic order.
            foreach (var descriptor in _graphics.Select(GetDescriptor).SelectMany(addressesDescriptor => addressesDescriptor.GetEffectiveProperties()))
            {
                Fix(descriptor);
            }
        }

        private IPropertiesDescriptor<IAddressInfo> GetDescriptor(IGraphic graphic)
        {
            return _addressesDescriptorProvider.GetDescriptor(graphic);
        }

        private void Fix(IPropertyDescriptor<IAddressInfo> descriptor)
        {
            // Both services are read from the current project again on every Fix call.
            var projectService = HmiServices.ProjectService.CurrentProject?.Services.AddressLabelService;
            var deviceService = HmiServices.ProjectService.CurrentProject?.Services.DeviceService;
            IAddressInfo address = descriptor.GetValue();
            // A null address is skipped.
            if (address == null) return;

            if (address.IsLabelAddress)
            {
                // A label that still exists keeps the binding; the method returns before the
                // device, register or station fields are touched.
                if (projectService.IsAddressLabelExsits(address.AddressLabelId))
                {
                    if (address is AddressInfo)
                    {
                        var addr = address as AddressInfo;
                        // Only concrete AddressInfo values have their tag name cleared; other
                        // implementations return unchanged.
                        if (!string.IsNullOrEmpty(addr.TagName)) addr.TagName = null;
                    }
                    return;
                }
                // The label no longer exists, so the address falls through and is rebound by
                // device and register.
                address.IsLabelAddress = false;
            }

            // Reached only by addresses that are not, or no longer, label-bound.
            address.AddressLabelId = Guid.Empty;
            if (address.UseStationReference) address.UseStationReference = false;
            // Without a device the register is kept and nothing else changes.
            if (address.DeviceId.IsEmpty()) return;

            // Type and PLC ID are read from the stored device ID before the switch overwrites it.
            DeviceType deviceType = ((IDeviceAddition)_deviceAddition).GetDeviceType(address.DeviceId);

            int plcId = ((IDeviceAddition)_deviceAddition).GetPlcId(address.DeviceId);
            uint localRegisterId = Convert.ToUInt32(address.AddressType == AddressType.Memory
                ? LocalRegisterID.LW
                : LocalRegisterID.LB);

            // Guid.Empty means no device of the current project matched this PLC ID, or there is
            // no project.
            Guid deviceIdForCurrentProject = deviceService?.GetDeviceIdByPlcId(plcId) ?? Guid.Empty;

            // Example: with a matching device an address with RegisterId 5 keeps 5; with no match
            // it takes the local LW register if it is Memory, and LB otherwise.
            uint defaultValue = deviceIdForCurrentProject == Guid.Empty ? localRegisterId : address.RegisterId;

            // A device type not listed below throws ArgumentOutOfRangeException out of Execute.
            switch (deviceType)
            {
                // Another panel's (EthernetHMI) addresses keep their register ID and only move to the local device.
                case DeviceType.EthernetHMI:
                    address.DeviceId = ((IDeviceService)_deviceService).GetLocalDeviceId();
                    break;
                case DeviceType.Local:
                    address.DeviceId = ((IDeviceService)_deviceService).GetLocalDeviceId();
                    // This is the same value as localRegisterId, applied to Local addresses
                    // regardless of any match.
                    address.RegisterId = Convert.ToUInt32(address.AddressType == AddressType.Memory
                        ? LocalRegisterID.LW
                        : LocalRegisterID.LB);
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
                    address.DeviceId = deviceIdForCurrentProject == Guid.Empty
                        ? ((IDeviceService)_deviceService).GetLocalDeviceId()
                        : deviceIdForCurrentProject;
                    // Only the register ID is set here, since RegisterId is a plain uint with no
                    // width.
                    address.RegisterId = defaultValue;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion
    }
}

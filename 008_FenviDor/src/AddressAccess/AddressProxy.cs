/*
 * Wraps a writable address for read-only use and builds the helper handles an editor needs for its
 * parts. The constructor checks its three required services and the address, wraps the address in
 * an AddressWrapper that the public properties forward to, and creates an AddressContext for the
 * main address. It adds further contexts for the station address, the address reference and a
 * sub-index only when the address flags or its register call for them. Callers must therefore
 * expect StationWrapper, ReferenceWrapper and SubIndexWrapper to be null. All fields are set once
 * in the constructor and never reassigned.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;

namespace AddressAccess
{
    internal class AddressProxy : AddressBase
    {
        /// <summary>
        /// Backs every forwarded property below; it is built with isLabelAddress set to true
        /// whatever the address actually is.
        /// </summary>
        private readonly IAddress wrappedAddress;

        /// <summary>
        /// Handle for the main address; only this handle and the sub-index handle receive the
        /// caller's validator flag, createArea, regid and width.
        /// </summary>
        private readonly ItemSources.AddressHandle baseWrapper;

        /// <summary>
        /// Null unless address.UseStationReference was true when the proxy was built.
        /// </summary>
        private readonly ItemSources.AddressHandle stationWrapper;

        /// <summary>
        /// Null unless address.UseAddressReference was true when the proxy was built.
        /// </summary>
        private readonly ItemSources.AddressHandle referenceWrapper;

        /// <summary>
        /// Null unless a register with sub-index support was found and the address has a decimal
        /// new sub-index.
        /// </summary>
        private readonly ItemSources.AddressHandle subIndexWrapper;

        #region PublicProperty

        /// <summary>
        /// These properties are evaluated on each access through wrappedAddress; none of them is
        /// cached in this class.
        /// </summary>
        public AddressType AddressType => this.wrappedAddress.AddressType;

        public DataType? DataType => this.wrappedAddress.DataType;

        public bool UsesByteReference => this.wrappedAddress.UseByteReference;

        public uint SubAddress => this.wrappedAddress.SubAddress;

        public bool UsesStationReference => this.wrappedAddress.UseStationReference;

        public bool UsesAddressReference => this.wrappedAddress.UseAddressReference;

        public bool IsCombinedBits => this.wrappedAddress.IsCombinedBits;

        public MultiBitCombineDataType? MultiBitCombineDataType => this.wrappedAddress.MultiBitCombineDataType;

        public int? CombinedBitsCount => this.wrappedAddress.CombinedBitsCount;

        public ItemSources.AddressHandle BaseWrapper => this.baseWrapper;

        public ItemSources.AddressHandle StationWrapper => this.stationWrapper;

        public ItemSources.AddressHandle ReferenceWrapper => this.referenceWrapper;

        public int WordOffset => this.wrappedAddress.WordOffset;

        public bool UsesTagByteReference => this.wrappedAddress.UseTagByteReference;

        public bool UsesOffset => this.wrappedAddress.UseOffset;

        public int Offset => this.wrappedAddress.Offset;

        public NumberType NewSubAddressIndexType => this.wrappedAddress.NewSubAddressIndexType;

        public ItemSources.AddressHandle SubIndexWrapper => this.subIndexWrapper;

        #endregion PublicProperty

        #region ctor

        /// <summary>
        /// 初始化实例。
        /// </summary>
        /// <param name="address">相关地址。</param>
        /// <param name="deviceService">设备服务。</param>
        /// <param name="addressLabelService">地址标签服务。</param>
        /// <param name="deviceSettings">设备设置。</param>
        /// <param name="controlSource">控件源。</param>
        /// <param name="useConfigAddressPsValidator">地址验证方法。</param>
        /// <param name="createArea">通过 regid 创建的区域。</param>
        /// <param name="regid">寄存器 regid。</param>
        /// <param name="w">地址格式。</param>
        public AddressProxy(IWritableAddress address, [NotNull]IReadonlyDeviceService deviceService, [NotNull]IReadonlyAddressLabelService addressLabelService, DeviceTagContracts.DeviceSettings deviceSettings, ControlSource controlSource, bool useConfigAddressPsValidator = false, bool createArea = false, uint regid = 0, AddressWidthType w = AddressWidthType.Default)
        {
            // 验证参数。
            if (address == null)
            {
                throw new ArgumentNullException(nameof(address));
            }

            if (deviceService == null)
            {
                throw new ArgumentNullException(nameof(deviceService));
            }

            if (addressLabelService == null)
            {
                throw new ArgumentNullException(nameof(addressLabelService));
            }

            this.wrappedAddress = new AddressWrapper(address, addressLabelService, deviceService, isLabelAddress: true, useReadablePsValidator: useConfigAddressPsValidator);

            this.baseWrapper = new AddressContext(address, deviceService, addressLabelService, deviceSettings, controlSource, null, useConfigAddressPsValidator, createArea, regid, w);

            // The station and reference handles always use fixed options (no validator, no area,
            // regid 0, default width), regardless of what the caller passed.
            this.stationWrapper = address.UseStationReference
                ? new AddressContext(address.StationAddress, deviceService, addressLabelService, deviceSettings, controlSource, null, false, false, 0, AddressWidthType.Default)
                : null;

            this.referenceWrapper = address.UseAddressReference
                ? new AddressContext(address.AddressReference, deviceService, addressLabelService, deviceSettings, controlSource, null, false, false, 0, AddressWidthType.Default)
                : null;

            // The register is only used to decide whether a sub-index handle is needed.
            IRegister register;
            // createArea takes precedence, so the register is resolved from regid and width even
            // when the address is a label address.
            if (createArea)
            {
                register = AddressHelper.GetRegisterRegid(address, deviceService, regid, w);
            }
            else if (address.IsLabelAddress)
            {
                // For a label address the register comes from the label's own address; if the
                // label lookup yields null, register stays null and no sub-index handle is
                // created.
                IAddressLabel label = addressLabelService.Labels.TryGetValue(address.AddressLabelId);
                register = label != null ? AddressHelper.GetRegister(label.Address, deviceService) : null;
            }
            else
            {
                register = AddressHelper.GetRegister(address, deviceService);
            }

            // All four conditions must hold; for example, a register with a sub-index but an index
            // type other than Dec leaves subIndexWrapper null.
            this.subIndexWrapper = register != null && register.HasSubIndex &&
                address.NewSubAddressIndex != null &&
                address.NewSubAddressIndexType == NumberType.Dec
                    ? new AddressContext(
                          address.NewSubAddressIndex,
                          deviceService,
                          addressLabelService,
                          deviceSettings,
                          controlSource,
                          null,
                          useConfigAddressPsValidator,
                          createArea,
                          regid,
                          w)
                    : null;
        }

        #endregion ctor
    }
}

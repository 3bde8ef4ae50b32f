/*
 * Provides extension methods that give the sub-address and main-address bounds of an address from
 * its bound register. It also has importers that fill an address from text fields of CSV or Excel,
 * FL5, SIEMENS and XML label files. Each importer parses the register width and checks that the
 * named register exists with that width. It then writes the main, sub and station fields and binds
 * the device and register ids through InitPlcAddress, or through InitLocalAddress when the plc id
 * is "0". Reported errors end the import with null and a message in dataErrorInfo; malformed
 * numbers throw instead. The importers change source in place and return that same instance.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Device;
using FenviDor.Services.Fs;

namespace FenviDor.Models.HMI {
    public static class AddressInfoExtensions {
        /// <summary>
        /// Delegates to AddressHelper with the address type, the byte-reference flag, and the
        /// register's width and sub-address length. Throws InvalidOperationException when no
        /// register is bound.
        /// </summary>
        public static uint GetMaxSubAddress([NotNull] this AddressInfo addressInfo) {
            if (addressInfo == null) {
                throw new ArgumentNullException("addressInfo");
            }

            var register = addressInfo.Register;
            if (register == null) {
                throw new InvalidOperationException("Register can not be null.");
            }

            return AddressHelper.GetMaxSubAddress(addressInfo.AddressType, addressInfo.UseByteReference, register.AddressWidth, register.SubAddrLen);
        }

        /// <summary>
        /// The lower sub-address bound is 0 for every address; only the null check can throw.
        /// </summary>
        public static uint GetMinSubAddress([NotNull] this AddressInfo addressInfo) {
            if (addressInfo == null) {
                throw new ArgumentNullException("addressInfo");
            }

            return 0;
        }
        /// <summary>
        /// True only for bit addresses that either treat a word as bits or sit on a register with
        /// sub-addresses. A word address returns false even when its register has sub-addresses.
        /// </summary>
        public static bool HasSubAddress([NotNull] this AddressInfo addressInfo) {
            if (addressInfo == null) {
                throw new ArgumentNullException("addressInfo");
            }

            var register = addressInfo.Register;
            if (register == null) {
                throw new InvalidOperationException("Register can not be null.");
            }

            return addressInfo.AddressType == AddressType.Bit && (addressInfo.UseByteReference || register.HasSubAddr);
        }

        public static uint GetMaxMainAddress([NotNull] this AddressInfo addressInfo) {
            if (addressInfo == null) {
                throw new ArgumentNullException("addressInfo");
            }

            var register = addressInfo.Register;
            if (register == null) {
                throw new InvalidOperationException("Register can not be null.");
            }

            // Main-address bounds come straight from the bound register.
            return register.MaxAddress;
        }

        public static uint GetMinMainAddress([NotNull] this AddressInfo addressInfo) {
            if (addressInfo == null) {
                throw new ArgumentNullException("addressInfo");
            }

            var register = addressInfo.Register;
            if (register == null) {
                throw new InvalidOperationException("Register can not be null.");
            }

            return register.MinAddress;
        }

        #region 导入地址标签
        /// <summary>
        /// 导入Excel时获取当前项
        /// </summary>
        [CanBeNull]
        public static AddressInfo GetImportedAddressByCsvFields(this AddressInfo source, IDeviceService deviceService,
            string registerTypes, string plcId, string regName, string useWordAsBit, string mainAddress, string subAddress, string stationNo, string blockAddress, string deviceAlias, out string dataErrorInfo)
        {
            // dataErrorInfo stays empty unless a failure path below sets it before returning null.
            dataErrorInfo = string.Empty;

            AddressWidthType addressWidthType;
            // The parse ignores case, so "bit" and "Bit" name the same width; an unknown name ends
            // the import before source is changed.
            var isParseSuccess = Enum.TryParse(registerTypes, true, out addressWidthType);
            if (!isParseSuccess)
            {
                dataErrorInfo = "${res:Export_DataFormatError}".Parse();
                return null;
            }
            // The register must exist by exact name, on the local panel for plc id "0" or in the
            // controller's register list otherwise, and must have the parsed width.
            if (!CheckAddressWidth(deviceService, plcId, regName, addressWidthType))
            {
                dataErrorInfo = "${res:Export_DataFormatError}".Parse();
                return null;
            }
            // Convert.ToBoolean accepts only "true" or "false" in any case and throws
            // FormatException otherwise; null or empty gives false.
            source.UseByteReference = !string.IsNullOrEmpty(useWordAsBit) && Convert.ToBoolean(useWordAsBit);
            // UInt32.Parse throws on empty, negative or non-numeric text. Station, sub-address and
            // block index instead fall back to 0 when empty.
            source.MainAddress = UInt32.Parse(mainAddress);
            source.StationNO = string.IsNullOrEmpty(stationNo) ? 0 : Int32.Parse(stationNo);
            // A bit address needs a non-null useWordAsBit and either a "Bit" width, compared
            // case-sensitively here, or a true flag. For example, "Word" with "true" gives a bit
            // address in a word register.
            if (useWordAsBit != null && (registerTypes == "Bit" || useWordAsBit.Equals("TRUE", StringComparison.OrdinalIgnoreCase)))
            {
                source.AddressType = AddressType.Bit;
            }
            else
            {
                source.AddressType = AddressType.Word;
            }
            source.SubAddress = string.IsNullOrEmpty(subAddress) ? 0 : UInt32.Parse(subAddress);
            source.SubAddressIndex = string.IsNullOrEmpty(blockAddress) ? 0 : UInt32.Parse(blockAddress);
            // Plc id "0" selects the local panel; any other value is parsed as an integer by
            // CheckAddressWidth and InitPlcAddress.
            if (!plcId.Equals("0"))
            {
                // InitPlcAddress returns true on failure. The fields above are already written to
                // source by then, so the caller gets null while source is partly updated.
                if (InitPlcAddress(source, deviceService, plcId, regName, addressWidthType, deviceAlias, out dataErrorInfo))
                {
                    return null;
                }
            }
            else
            {
                // The local path sets no error text; it throws if the register cannot be found.
                InitLocalAddress(source, deviceService, regName, addressWidthType);
            }
            return source;
        }

        ///<summary>
        /// 导入Excel时获取当前项
        ///</summary>
        [CanBeNull]
        public static AddressModel GetImportedAddressByCsvFields(this AddressModel source, IDeviceService deviceService,
            string registerTypes, string plcId, string regName, string useWordAsBit, string mainAddress, string subAddress, string stationNo, string blockAddress, string deviceAlias, out string dataErrorInfo)
        {
            dataErrorInfo = string.Empty;

            AddressWidthType addressWidthType;
            var isParseSuccess = Enum.TryParse(registerTypes, true, out addressWidthType);
            if (!isParseSuccess)
            {
                dataErrorInfo = "${res:Export_DataFormatError}".Parse();
                return null;
            }
            var checkAddressWidth = CheckAddressWidth(deviceService, plcId, regName, addressWidthType);
            if (!checkAddressWidth)
            {
                dataErrorInfo = "${res:Export_DataFormatError}".Parse();
                return null;
            }
            source.UseByteReference = !string.IsNullOrEmpty(useWordAsBit) && Convert.ToBoolean(useWordAsBit);
            source.MainAddress = UInt32.Parse(mainAddress);
            source.StationNo = string.IsNullOrEmpty(stationNo) ? 0 : Int32.Parse(stationNo);
            // Unlike the AddressInfo overload, "Bit" is matched here in any case.
            if (useWordAsBit != null && (registerTypes.Equals("Bit", StringComparison.OrdinalIgnoreCase) || useWordAsBit.Equals("TRUE", StringComparison.OrdinalIgnoreCase)))
            {
                source.AddressType = AddressType.Bit;
            }
            else
            {
                source.AddressType = AddressType.Word;
            }
            source.SubAddress = string.IsNullOrEmpty(subAddress) ? 0 : UInt32.Parse(subAddress);
            source.SubAddressIndex = string.IsNullOrEmpty(blockAddress) ? 0 : UInt32.Parse(blockAddress);
            if (!plcId.Equals("0"))
            {
                if (InitPlcAddress(source, deviceService, plcId, regName, addressWidthType, deviceAlias, out dataErrorInfo))
                {
                    return null;
                }
            }
            else
            {
                // With plc id "0", an alias that names an Ethernet panel binds the address to that device,
                // but its register id still comes from the local panel's register list, and First
                // throws if no register has that name and width.
                var deviceId = deviceService.GetDeviceCoreInfos().Where(t => t.DeviceType == DeviceType.EthernetHMI).FirstOrDefault(t => t.DeviceAlias.Equals(deviceAlias))?.Id ?? Guid.Empty;
                if (deviceId != Guid.Empty)
                {
                    source.DeviceId = deviceId;
                    var registerId = AddressHelper.CombineRegisterId(deviceService.GetLocalDevice().GetConfiguration().Registers.First(t => t.Name == regName && t.AddressWidth == addressWidthType).RegisterId, addressWidthType);
                    source.RegisterId = registerId;
                }
                else
                {
                    InitLocalAddress(source, deviceService, regName, addressWidthType);
                }
            }
            return source;
        }

        /// <summary>
        /// 因为SetProperty和GetProperty需要HmiObjectModel，而且名字有点不合适，这里就用这个扩展方法了
        /// </summary>
        [CanBeNull]
        public static AddressModel GetImportedAddressByFL5Fields(this AddressModel source, IDeviceService deviceService,
            string registerTypes, string plcId, string regName, string mainAddress,
            string stationNo, string deviceAlias, int subAddress, out string dataErrorInfo)
        {
            // FL5 fields carry no byte-reference flag or block index, so byte reference is off and
            // SubAddressIndex is 0. The sub-address arrives as an int.
            dataErrorInfo = string.Empty;
            AddressWidthType addressWidthType;
            var isParseSuccess = Enum.TryParse(registerTypes, true, out addressWidthType);
            if (!isParseSuccess)
            {
                dataErrorInfo = "${res:Export_DataFormatError}".Parse();
                return null;
            }
            var checkAddressWidth = CheckAddressWidth(deviceService, plcId, regName, addressWidthType);
            if (!checkAddressWidth)
            {
                dataErrorInfo = "${res:Export_DataFormatError}".Parse();
                return null;
            }
            source.UseByteReference = false;
            source.MainAddress = UInt32.Parse(mainAddress);
            source.StationNo = string.IsNullOrEmpty(stationNo) ? 0 : Int32.Parse(stationNo);
            // Either "Bit" or "4x_bit", in any case, gives a bit address; every other width gives
            // a word address.
            source.AddressType = registerTypes.Equals("Bit", StringComparison.OrdinalIgnoreCase) || registerTypes.Equals("4x_bit", StringComparison.OrdinalIgnoreCase) ? AddressType.Bit : AddressType.Word;
            // The cast is unchecked by default, so a negative int wraps to a large uint.
            source.SubAddress = (uint)subAddress;
            source.SubAddressIndex = 0;
            if (!plcId.Equals("0"))
            {
                if (InitPlcAddress(source, deviceService, plcId, regName, addressWidthType, deviceAlias, out dataErrorInfo))
                {
                    return null;
                }
            }
            else
            {
                InitLocalAddress(source, deviceService, regName, addressWidthType);
            }
            return source;
        }

        /// <summary>
        /// SIEMENS 文件-导入-》使用
        /// 因为SetProperty和GetProperty需要HmiObjectModel，而且名字有点不合适，这里就用这个扩展方法了
        /// </summary>
        [CanBeNull]
        public static AddressModel GetImportedAddressBySIEMENSFields(this AddressModel source, IDeviceService deviceService,
             string registerTypes, string regName, string mainAddress, int subAddress, int? subAddressIndex, Guid deviceId, out string dataErrorInfo)
        {
            dataErrorInfo = string.Empty;
            #region 重要数据解析
            // Plc id and alias are read from the chosen device, so they agree with deviceId. The
            // cast yields null when the device is not an InternetPlcDevice.
            var plcId = deviceService.GetPLCIdByDeviceId(deviceId).ToString();
            var deviceAlias = deviceService.GetDeviceAliasByDeviceId(deviceId);
            var plcDevice = deviceService.GetDeviceByDeviceId(deviceId) as InternetPlcDevice;
            AddressWidthType addressWidthType;
            var isParseSuccess = Enum.TryParse(registerTypes, true, out addressWidthType);
            if (!isParseSuccess)
            {
                dataErrorInfo = "${res:Export_DataFormatError}".Parse();
                return null;
            }
            var checkAddressWidth = CheckAddressWidth(deviceService, plcId, regName, addressWidthType);
            if (!checkAddressWidth)
            {
                dataErrorInfo = "${res:Export_DataFormatError}".Parse();
                return null;
            }
            source.UseByteReference = false;
            source.MainAddress = UInt32.Parse(mainAddress);

            // A variable-station device makes the address refer to its station address instead of
            // a fixed station number. Otherwise the station number is the device's StationId, or 0
            // when the cast gave null.
            if (plcDevice != null && plcDevice.IsVariableStation)
            {
                //这样是将设备职能块功能作为变量站使用, 限定是非本地PLC （包含本地设备）
                source.StationAddress = new AddressModel(plcDevice.VariableStation);
                source.UseStationReference = true;
                source.UseStationReferenceIsVisible = true;
            }
            else
            {
                source.StationNo = plcDevice == null ? 0 : plcDevice.StationId;
                source.UseStationReference = false;
                source.UseStationReferenceIsVisible = false;
            }
            source.AddressType = registerTypes.Equals("Bit", StringComparison.OrdinalIgnoreCase) ? AddressType.Bit : AddressType.Word;
            source.SubAddress = (uint)subAddress;
            // A null index becomes 0; going through text makes a negative index throw in
            // uint.Parse.
            source.SubAddressIndex = subAddressIndex == null ? 0 : uint.Parse(subAddressIndex.ToString());
            #endregion
            if (!plcId.Equals("0"))
            {
                if (InitPlcAddress(source, deviceService, plcId, regName, addressWidthType, deviceAlias, out dataErrorInfo))
                {
                    return null;
                }
            }
            else
            {
                InitLocalAddress(source, deviceService, regName, addressWidthType);
            }
            return source;
        }

        /// <summary>
        /// 因为SetProperty和GetProperty需要HmiObjectModel，而且名字有点不合适，这里就用这个扩展方法了
        /// </summary>
        [CanBeNull]
        public static AddressModel GetImportedAddressByXMLFields(this AddressModel source, IDeviceService deviceService,
            string registerTypes, string plcId, string regName, string mainAddress,
            string stationNo, string deviceAlias, int subAddress, out string dataErrorInfo)
        {
            dataErrorInfo = string.Empty;
            AddressWidthType addressWidthType;
            var isParseSuccess = Enum.TryParse(registerTypes, true, out addressWidthType);
            if (!isParseSuccess)
            {
                dataErrorInfo = "${res:Export_DataFormatError}".Parse();
                return null;
            }
            var checkAddressWidth = CheckAddressWidth(deviceService, plcId, regName, addressWidthType);
            if (!checkAddressWidth)
            {
                dataErrorInfo = "${res:Export_DataFormatError}".Parse();
                return null;
            }
            source.UseByteReference = false;
            source.MainAddress = UInt32.Parse(mainAddress);
            source.StationNo = string.IsNullOrEmpty(stationNo) ? 0 : Int32.Parse(stationNo);
            // Same flow as the FL5 import, except that only "Bit" selects a bit address.
            source.AddressType = registerTypes.Equals("Bit", StringComparison.OrdinalIgnoreCase) ? AddressType.Bit : AddressType.Word;
            source.SubAddress = (uint)subAddress;
            source.SubAddressIndex = 0;
            if (!plcId.Equals("0"))
            {
                if (InitPlcAddress(source, deviceService, plcId, regName, addressWidthType, deviceAlias, out dataErrorInfo))
                {
                    return null;
                }
            }
            else
            {
                InitLocalAddress(source, deviceService, regName, addressWidthType);
            }
            return source;
        }

        /// <summary>
        /// Resets an address to the local panel's default register: "LB" for bits, "LW" for words,
        /// with the normal speed.
        /// </summary>
        public static void InitLocalAddress(this AddressInfo source, IDeviceService deviceService, AddressType addressType)
        {
            source.Speed = SpeedType.Normal;
            source.SpeedIsVisible = true;
            source.UseByteReference = false;
            source.AddressType = addressType;
            var regName = addressType == AddressType.Bit ? "LB" : "LW";
            // The cast maps AddressType to AddressWidthType by underlying value. First inside the
            // private overload throws if the local panel has no matching LB or LW register.
            InitLocalAddress(source, deviceService, regName, (AddressWidthType)addressType);
        }

        /// <summary>
        /// Returns false when the named register is missing or has another width; the device alias
        /// is not checked here.
        /// </summary>
        private static bool CheckAddressWidth(IDeviceService deviceService, string plcId, string regName, AddressWidthType addressWidthType)
        {
            if (plcId.Equals("0"))
            {
                // Register names are matched exactly here, as InitLocalAddress and InitPlcAddress
                // match them.
                var register = deviceService.GetLocalDevice().GetConfiguration().Registers.FirstOrDefault(p => string.Equals(p.Name, regName, StringComparison.Ordinal));
                if (register == null || register.AddressWidth != addressWidthType)
                {
                    return false;
                }
            }
            else
            {
                // The plc id is parsed as int to look up its register infos; int.Parse throws on
                // non-numeric ids.
                var register = (IRegister)deviceService.GetRegInfosByDeviceId(int.Parse(plcId)).FirstOrDefault(p => string.Equals(p.Name, regName, StringComparison.Ordinal));
                if (register == null || register.AddressWidth != addressWidthType)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Binds source to the local panel, using a register id that AddressHelper combines from
        /// the register's own id and the width.
        /// </summary>
        private static void InitLocalAddress(IWritableAddress source, IDeviceService deviceService, string regName, AddressWidthType addressWidthType)
        {
            var deviceId = deviceService.GetLocalDeviceId();
            source.DeviceId = deviceId;

            var configuration = (IHasRegisters)deviceService.GetLocalDevice().GetConfiguration();
            // First throws InvalidOperationException when no local register matches both name and
            // width.
            var register = configuration.Registers.First(t => t.Name == regName && t.AddressWidth == addressWidthType);
            var registerId = AddressHelper.CombineRegisterId(register.RegisterId, addressWidthType);
            source.RegisterId = registerId;
        }

        /// <summary>
        /// Returns true on failure with dataErrorInfo set, and false once source has its device and
        /// register ids.
        /// </summary>
        private static bool InitPlcAddress(IWritableAddress source, IDeviceService deviceService,
        string plcId, string regName, AddressWidthType addressWidthType, string deviceAlias, out string dataErrorInfo)
        {
            dataErrorInfo = string.Empty;
            var deviceInfos = deviceService.GetDeviceCoreInfos().Where(t => t.DeviceType == DeviceType.EthernetHMI || t.DeviceType == DeviceType.COM || t.DeviceType == DeviceType.InternetPLC || t.DeviceType == DeviceType.EthernetPLC);
            // A plc id with no devices is rejected first. The message names the PLC when it has a
            // name and otherwise shows the bare id.
            if (!deviceService.GetDeviceIdsByPlcId(int.Parse(plcId)).Any())
            {
                var plcName = deviceService.GetPLCNameByPlcId(int.Parse(plcId));
                dataErrorInfo = string.IsNullOrEmpty(plcName) ? "${res:AddressLabelErrorPlcId}".Parse().FormatWith(plcId) : "${res:AddressLabelLib_ImportAddDevice}".Parse().FormatWith(plcName);
                return true;
            }
            // The alias is matched case-sensitively across Ethernet panels and serial, Internet and Ethernet
            // controllers; the first match wins.
            var deviceId = deviceInfos.FirstOrDefault(t => t.DeviceAlias.Equals(deviceAlias))?.Id ?? Guid.Empty;
            if (deviceId == Guid.Empty)
            {
                dataErrorInfo = "${res:AddressImport_DeviceAliasNotExist}".Parse().FormatWith(deviceAlias);
                return true;
            }
            source.DeviceId = deviceId;

            // When the configuration exposes no registers, the register id is combined from 0.
            // Otherwise First throws if this device has no register with that name and width.
            var configuration = deviceService.GetDeviceByDeviceId(deviceId).GetConfiguration() as IHasRegisters;
            var registerId = AddressHelper.CombineRegisterId(configuration?.Registers.First(t => t.Name == regName && t.AddressWidth == addressWidthType).RegisterId ?? default(uint), addressWidthType);
            source.RegisterId = registerId;
            return false;
        }
        #endregion

    }
}

/*
 * Rewrites an existing writable address in place from the replacement settings held here and in
 * the search base class, then returns it. Replace first checks that the address type matches and
 * that a device is chosen. Reactive addresses are handed to the current project's address-label
 * service, and label addresses only take the speed. Variable-tag and tag devices get their tag
 * names rewritten, while other devices get station, register, main and sub addresses set either
 * absolutely or by offset. Replace writes SourceTag itself, so a value captured in one call
 * carries into later calls on the same object.
 */
using System;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Services;

namespace FenviDor.Hmi.SearchAndReplace.Address
{
    /// <summary>
    /// 地址替换功能
    /// </summary>
    public class AddressReplaceOptions : AddressSearchOptionsBase
    {

        /// <summary>
        /// 获取或设置y逐个更改的主地址
        /// </summary>
        /// <value>
        /// y逐个更改的主地址
        /// </value>
        public uint MainAddress { get; set; }

        /// <summary>
        /// 获取或设置y逐个更改的子地址
        /// </summary>
        /// <value>
        /// y逐个更改的子地址
        /// </value>
        public uint SubAddress { get; set; }

        /// <summary>
        /// y逐个更改的主地址是否开启偏移。
        /// </summary>
        public bool ByOffset { get; set; }

        /// <summary>
        /// 获取或设置 当偏移开启后主地址的基础偏移量。
        /// </summary>
        /// <value>
        /// 偏移量。
        /// </value>
        public uint BaseOffsetMainAddress { get; set; }


        /// <summary>
        /// 获取或设置 当偏移开启后子地址的基础偏移量。
        /// </summary>
        /// <value>
        /// 偏移量。
        /// </value>
        public uint BaseOffsetSubAddress { get; set; }


        /// <summary>
        /// Fragment of a tag name to be swapped out of an address's tag name. On a variable-tag
        /// device, when it is empty, Replace fills it from the second options argument.
        /// </summary>
        public string SourceTag { get; set; }

        /// <summary>
        /// Only passed on to ReplaceNewAddress on the reactive-address path; no other path reads
        /// it.
        /// </summary>
        public int BatchModification { get; set; }

        /// <summary>
        /// 替换功能
        /// </summary>
        /// <param name="address">输出参数，回传找到的符合指定类型的地址</param>
        /// <returns>找到的地址</returns>
        public IAddress Replace(IWritableAddress address, AddressReplaceOptions addressReplaceOptions = null)
        {
            if (address.AddressType != AddressType)
            {
                throw new InvalidOperationException("Can not replace address that has different Address Type.");
            }

            if (DeviceId == null)
            {
                throw new InvalidOperationException("The DeviceId can not be null.");
            }


            if (address is ContinuousLinq.Reactive.ReactiveObject)
            {
                var hmiProject = HmiServices.ProjectService.CurrentProject;
                // Returns null when no project is open. The third argument is 1 when a second
                // options object is supplied and 0 otherwise.
                return hmiProject == null ? null : hmiProject.Services.AddressLabelService.ReplaceNewAddress(address, this, addressReplaceOptions == null ? 0 : 1, BatchModification);
            }
            // Label addresses keep their device, tag and register; only the speed may change.
            if (address.IsLabelAddress)
            {
                if (BySpeed)
                {
                    address.Speed = Speed;
                }

                return address;
            }

            address.DeviceId = DeviceId.Value;

            var plcId = DeviceService.GetPLCIdByDeviceId(DeviceId.Value);

            // Computed before the variable-tag test, but that test takes precedence: a
            // variable-tag device returns before isTagDevice is consulted.
            var isTagDevice = plcId.HasValue && DeviceTagService.IsTagDevice(plcId.Value);

            if (plcId != null && VariableTagService.IsVariableTagDevice(plcId.Value))
            {
                // The other options' TagName becomes SourceTag, but the new name and any array
                // index are parsed from this object's own TagName. A negative index is clamped to
                // main address 0.
                if (string.IsNullOrEmpty(SourceTag) && addressReplaceOptions != null && !string.IsNullOrEmpty(addressReplaceOptions.TagName))
                {
                    string name;
                    int arrayIndex;
                    var isArray = StringHelper.TryGetArrayIndex(TagName, out arrayIndex, out name);
                    SourceTag = addressReplaceOptions.TagName;
                    address.TagName = name;
                    if (isArray)
                    {
                        address.MainAddress = (uint)(arrayIndex < 0 ? 0 : arrayIndex);
                    }
                }
                if (!string.IsNullOrEmpty(SourceTag))
                {
                    string sourceName;
                    int sourceArrayIndex;
                    var sourceIsArray = StringHelper.TryGetArrayIndex(SourceTag, out sourceArrayIndex, out sourceName);
                    // Contains is a substring test and string.Replace swaps every occurrence, so a
                    // source of "Tag" also rewrites part of "MyTag1". For an array source, only an
                    // address whose main address equals the source index is rewritten.
                    if (address.TagName.Contains(sourceName))
                    {
                        if (!sourceIsArray || address.MainAddress == sourceArrayIndex)
                        {
                            string name;
                            int arrayIndex;
                            var isArray = StringHelper.TryGetArrayIndex(TagName, out arrayIndex, out name);
                            address.TagName = address.TagName.Replace(sourceName, name);
                            if (isArray)
                            {
                                address.MainAddress = (uint)(arrayIndex < 0 ? 0 : arrayIndex);
                            }
                            // If the new name resolves to a non-array variable tag on this device,
                            // the main address is reset to 0, so an index left over from an array
                            // tag does not persist.
                            var item = VariableTagService.GetVariableTagByName(address.TagName, DeviceId.Value);
                            if (item != null && !item.IsArray)
                            {
                                address.MainAddress = 0;
                            }
                        }
                    }
                }
                return address;
            }
            if (isTagDevice)
            {
                // Without a current tag name or a source fragment, the whole name is replaced;
                // otherwise only the SourceTag fragment is substituted.
                if (string.IsNullOrEmpty(address.TagName) || string.IsNullOrEmpty(SourceTag))
                {
                    address.TagName = TagName;
                }
                else
                {
                    address.TagName = address.TagName.Replace(SourceTag, TagName);
                }
                return address;
            }
            // Plain register devices carry no tag name, so any earlier one is cleared.
            address.TagName = "";

            if (ByStation)
            {
                address.StationNo = StationNo;
            }

            if (ByRegister)
            {
                // Byte reference is switched on only for bit addresses that use a word register as
                // bits.
                address.UseByteReference = AddressType == AddressType.Bit && UseWordRegisterAsBit;

                var device = DeviceService.Devices.GetValue(DeviceId.Value);
                RegisterIdentity? tagRegisterIdentity = null;
                FormulaRegisterKey? formulaRegisterId = null;
                // Recipe devices are addressed through a formula register; all others use a
                // register id combined with its address width. A missing id of the required kind
                // throws.
                if (device.DeviceType == Device.Configuration.DeviceType.Recipe)
                {
                    if (FormulaRegisterId == null)
                    {
                        throw new InvalidOperationException("The FormulaRegisterId can not be null.");
                    }
                    address.FormulaRegisterId = FormulaRegisterId.Value;
                    formulaRegisterId = FormulaRegisterId.Value;
                }
                else
                {
                    if (RegisterId == null)
                    {
                        throw new InvalidOperationException("The RegisterId can not be null.");
                    }
                    tagRegisterIdentity = RegisterId.Value;
                    address.RegisterId = AddressHelper.CombineRegisterId(tagRegisterIdentity.Value.Id, tagRegisterIdentity.Value.AddressWidthType);
                }
                address.SubAddressIndex = SubAddressIndex;
                var register = AddressHelper.GetRegister(device, tagRegisterIdentity, formulaRegisterId);

                // Reduces to: a bit address, and either word-as-bit or a register that has
                // sub-addresses.
                var hasSubAddress = AddressType == AddressType.Bit && (UseWordRegisterAsBit || (!UseWordRegisterAsBit && register.HasSubAddr));

                if (!ByOffset)
                {
                    address.MainAddress = MainAddress;
                    if (hasSubAddress)
                    {
                        address.SubAddress = SubAddress;
                    }
                }
                else
                {
                    // Moves the address by its distance from the base: MainAddress 100, current 7
                    // and base 5 give 102. With default unchecked arithmetic, a current value
                    // below the base wraps and wraps back, so current 3 gives 98.
                    address.MainAddress = MainAddress + (address.MainAddress - BaseOffsetMainAddress);
                    if (hasSubAddress)
                    {
                        var maxSubAddress = AddressHelper.GetMaxSubAddress(AddressType, UseWordRegisterAsBit, register.AddressWidth, register.SubAddrLen);
                        var subAddress = (long)SubAddress + address.SubAddress - BaseOffsetSubAddress;
                        var subCount = (long)maxSubAddress + 1;
                        // Floor division keeps the sub address within 0..maxSubAddress and moves
                        // the overflow into the main address. With maxSubAddress 15, 10 + 12 - 0 =
                        // 22 gives carry 1 and sub address 6, and 0 + 2 - 5 = -3 gives carry -1
                        // and sub address 13.
                        var carry = subAddress >= 0 ? subAddress / subCount : -((-subAddress + subCount - 1) / subCount);
                        address.SubAddress = (uint)(subAddress - carry * subCount);
                        address.MainAddress = (uint)(address.MainAddress + carry);
                    }
                }
            }

            if (BySpeed)
            {
                address.Speed = Speed;
            }

            return address;
        }
    }
}

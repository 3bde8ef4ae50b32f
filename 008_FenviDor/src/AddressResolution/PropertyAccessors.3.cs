/*
 * Turns a numeric-character part into a Var that describes the PLC address it reads or writes,
 * choosing the route by the part's operation attribute. For ReadWrite parts the write address is
 * used when read and write differ, otherwise the read address. Along that route, recipe addresses
 * are bound to a device and register, non-array tags get length 1, and BCD read types become
 * UInt16. The result then comes either from a Variable-typed tag operation or from
 * RegisterAddressBuilder. Write parts go to InvokeTagOperation after optional recipe binding, and
 * any other attribute yields null. The tag-library service is looked up once and kept in
 * SharedState for later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart;
using VariableFactories;

namespace AddressResolution
{
    internal static partial class PropertyAccessors
    {
        /// <summary>
        /// The part must be a NumericCharModel, or the cast throws InvalidCastException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Var ToAddressVariable(this object part, object buildContext)
        {
            // The context holds the part, and its methods serve as register predicates for
            // BindRecipeAddress below.
            var context = new AddressContext();
            context.obj = (NumericCharModel)part;
            object data = GetNormalData(context.obj);
            object services = GetServices(buildContext);
            object readAddress = GetReadAddress(data);
            object writeAddress = GetWriteAddress(data);

            if (GetNormalOperationAttrib(data) == FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.ReadWrite)
            {
                // When read and write addresses differ, only the write address gets recipe
                // binding. The read address is bound only when the two addresses are the same.
                if (IsReadAndWriteAddressDifferent(data))
                {
                    if (IsFormulaAddress(writeAddress))
                    {
                        // The ?? assignment stores the delegate in DelegateCache on first use, so
                        // later calls reuse that one instance.
                        BindRecipeAddress(writeAddress, services,
                            DelegateCache.DeviceTypeSixFilter3 ?? (DelegateCache.DeviceTypeSixFilter3 = DelegateCache.Instance.IsDeviceTypeSix3),
                            context.FindRecipeRegister);
                    }
                }
                else if (IsFormulaAddress(readAddress))
                {
                    BindRecipeAddress(readAddress, services,
                        DelegateCache.DeviceTypeSixFilter4 ?? (DelegateCache.DeviceTypeSixFilter4 = DelegateCache.Instance.IsDeviceTypeSix4),
                        context.IsReadAddressRegister);
                }

                // This is the same choice rule as the final build: write address when the
                // addresses differ, read address otherwise.
                object tagAddress = IsReadAndWriteAddressDifferent(data) ? writeAddress : readAddress;
                string tagName;
                Guid deviceId;
                // A label address is resolved through the label service; AddressLabelId.Value
                // throws InvalidOperationException if the id has no value.
                if (IsLabelAddressOf(tagAddress))
                {
                    var labels = ((IReadonlyAddressLabelService)GetModelTimestamp(services)).Labels;
                    object label = GetLabelAddress(labels.GetValue(((AddressData)tagAddress).AddressLabelId.Value));
                    tagName = (string)GetWritableTagName(label);
                    deviceId = GetWritableDeviceId(label);
                }
                else
                {
                    tagName = (string)GetRawTagName(GetRawAddressData(tagAddress));
                    deviceId = ((AddressRawData)GetRawAddressData(tagAddress)).DeviceId.Value;
                }

                // The service is cached only once found; with no current project SharedState stays
                // null and the lookup repeats on the next call.
                if (SharedState == null)
                {
                    object project = GetCurrentProject(GetProjectService());
                    SharedState = project != null ? GetVariableTagLibraryService(GetProjectServices(project)) : null;
                }

                var tag = (VariableTagItemData)FindVariableTagByName(SharedState, tagName, deviceId);
                // A tag that exists and is not an array sets length 1 on whichever address will
                // later be built.
                if (tag != null && !IsArrayVariableTag(tag))
                {
                    if (IsReadAndWriteAddressDifferent(data))
                    {
                        AssignAddressLength(writeAddress, 1);
                    }
                    else
                    {
                        AssignAddressLength(readAddress, 1);
                    }
                }

                var dataType = ((AddressData)readAddress).DataType;
                // Both BCD widths map to UInt16 on the read address, even when the write address
                // is the one built; e.g. Bcd32 becomes UInt16.
                if (dataType == DataType.Bcd16 || dataType == DataType.Bcd32)
                {
                    ((AddressData)readAddress).DataType = DataType.UInt16;
                }

                // The Variable route is tried only when the read address has raw data. Otherwise
                // the code falls through to RegisterAddressBuilder.
                if (GetRawAddressData(readAddress) != null)
                {
                    // writeDeviceId stays Guid.Empty when the write address has neither raw data
                    // nor a label, and that empty id is then passed to GetPLCIdByDeviceId.
                    Guid writeDeviceId = Guid.Empty;
                    if (IsReadAndWriteAddressDifferent(data))
                    {
                        if (GetRawAddressData(writeAddress) != null)
                        {
                            writeDeviceId = ((AddressRawData)GetRawAddressData(writeAddress)).DeviceId.Value;
                        }
                        else if (IsLabelAddressOf(writeAddress))
                        {
                            var labels = ((IReadonlyAddressLabelService)GetModelTimestamp(services)).Labels;
                            writeDeviceId = GetWritableDeviceId(GetLabelAddress(labels.GetValue(((AddressData)writeAddress).AddressLabelId.Value)));
                        }
                    }

                    object deviceService = GetModelLabel(services);
                    // The device that decides the PLC follows the same write/read choice as
                    // tagAddress.
                    Guid plcDeviceId = IsReadAndWriteAddressDifferent(data)
                        ? writeDeviceId
                        : ((AddressRawData)GetRawAddressData(readAddress)).DeviceId.Value;
                    int? plcId = ((IReadonlyDeviceService)deviceService).GetPLCIdByDeviceId(plcDeviceId);

                    // All three must hold: the device maps to a PLC id, a variable tag exists on
                    // that PLC, and the read address has a non-blank tag name.
                    if (plcId.HasValue
                        && IsVariableTagOnDevice(GetModelEntries(services), plcId.Value)
                        && !IsBlankText(GetRawTagName(GetRawAddressData(readAddress))))
                    {
                        ((AddressData)readAddress).DataType = DataType.Variable;
                        // Both the address and its raw data are marked Variable before
                        // InvokeTagOperation reads them.
                        AssignRawDataType(GetRawAddressData(readAddress), DataType.Variable);
                        var variable = (Var)InvokeTagOperation(readAddress, GetModelSnapshot(services), GetDataType(data), GetModelLabel(services), GetModelTimestamp(services), GetModelOwner(services), GetModelEntries(services));
                        // Both ReadWrite return paths apply this same SetBits call to _flag. The
                        // Write paths return without it.
                        Torvoto.BitHelper.SetBits(ref variable._flag, 12, 4, 0);
                        return variable;
                    }
                }

                // This is the fallback when the Variable route did not apply, with the last
                // argument passed as false.
                Var result = IsReadAndWriteAddressDifferent(data)
                    ? RegisterAddressBuilder.BuildVariable(writeAddress, GetModelSnapshot(services), GetModelLabel(services), GetModelTimestamp(services), GetModelOwner(services), GetModelEntries(services), false)
                    : RegisterAddressBuilder.BuildVariable(readAddress, GetModelSnapshot(services), GetModelLabel(services), GetModelTimestamp(services), GetModelOwner(services), GetModelEntries(services), false);
                Torvoto.BitHelper.SetBits(ref result._flag, 12, 4, 0);
                return result;
            }

            // Write parts skip the tag lookup, the BCD mapping and the SetBits call.
            if (GetNormalOperationAttrib(data) == FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.Write)
            {
                if (IsReadAndWriteAddressDifferent(data))
                {
                    if (IsFormulaAddress(writeAddress))
                    {
                        BindRecipeAddress(writeAddress, services,
                            DelegateCache.DeviceTypeSixFilter5 ?? (DelegateCache.DeviceTypeSixFilter5 = DelegateCache.Instance.IsDeviceTypeSix5),
                            context.IsWriteAddressRegister);
                    }
                    return (Var)InvokeTagOperation(writeAddress, GetModelSnapshot(services), GetDataType(data), GetModelLabel(services), GetModelTimestamp(services), GetModelOwner(services), GetModelEntries(services));
                }

                if (IsFormulaAddress(readAddress))
                {
                    BindRecipeAddress(readAddress, services,
                        DelegateCache.DeviceTypeSixFilter6 ?? (DelegateCache.DeviceTypeSixFilter6 = DelegateCache.Instance.IsDeviceTypeSix6),
                        context.IsReadAddressRegisterChecked);
                }
                return (Var)InvokeTagOperation(readAddress, GetModelSnapshot(services), GetDataType(data), GetModelLabel(services), GetModelTimestamp(services), GetModelOwner(services), GetModelEntries(services));
            }

            // Any attribute other than ReadWrite or Write produces no variable.
            return null;
        }

        /// <summary>
        /// Binds a recipe address by filling its raw data with a device id, formula key, main
        /// address and register identity. The two filters pick which device and which register are
        /// used.
        /// </summary>
        private static void BindRecipeAddress(object address, object services, Func<IDevice, bool> deviceFilter, Func<IFormulaRegister, bool> registerFilter)
        {
            // The first device passing the filter is taken; when none matches, GetDeviceId
            // receives null.
            IDevice device = Enumerable.FirstOrDefault((IEnumerable<IDevice>)((IReadonlyDeviceService)GetModelLabel(services)).Devices, deviceFilter);
            var key = new FormulaRegisterKey(GetRecipeId(address), FormulaRegisterType.Address);
            var rawData = (AddressRawData)GetRawAddressData(address);
            rawData.DeviceId = GetDeviceId(device);
            rawData.FormulaRegisterId = key;
            // The main address is the last '_'-separated segment of the recipe address; e.g.
            // "a_b_7" passes "7" to ParseUInt32.
            SetMainAddress(rawData, ParseUInt32(Enumerable.LastOrDefault((IEnumerable<string>)SplitString(GetRecipeAddress(address), new[] { '_' }))));
            // The register identity combines the matched register's id and its address width.
            IFormulaRegister register = Enumerable.FirstOrDefault(((IReadonlyFormulaService)GetWrappedValue(services)).FormulaRegisters, registerFilter);
            rawData.RegisterId = new RegisterIdentity(GetRegisterId(register), GetAddressWidth(register));
        }
    }
}

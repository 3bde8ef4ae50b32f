/*
 * Builds a Var for a numeric/char input component model, or returns null when the model's
 * operation attribute is neither CharInput nor NumericInput. Throughout, the effective address is
 * the write address when ReadWriteAddressDiffers reports true, and the read address otherwise.
 * Formula addresses first have their raw data rewritten in place by BindFormulaAddress. Numeric
 * input then binds the effective address directly. Char input goes further: it resolves a tag name
 * and device id, looks them up in a variable tag library cached in the static LastSource, and
 * returns either a TagDefined binding or a result compiled by AddressCompiler.RegisterCompiler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Torvoto;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using DataType = FenviDor.Hmi.DataType;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.AddressLabel;

namespace ComponentAccessors
{
    internal static partial class ComponentConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Var CreateVariable(this object a, object b)
        {
            // The context holds the model and supplies the register filters that are passed to
            // BindFormulaAddress below.
            var context = new BuildContext();
            // The direct cast throws InvalidCastException if a is not a NumericCharModel.
            context.obj = (NumericCharModel)a;

            var normal = GetNormalData(context.obj);
            var usage = GetOperationAttrib(normal);
            if (usage != OperationAttrib.CharInput && usage != OperationAttrib.NumericInput)
            {
                return null;
            }

            var services = GetServices(b);
            var deviceService = (IReadonlyDeviceService)GetCachedItems(services);
            var labelService = (IReadonlyAddressLabelService)GetPendingItems(services);
            var formulaService = (IReadonlyFormulaService)InvokeLookup(services);
            var readAddress = GetReadAddress(normal);
            var writeAddress = GetNumericWriteAddress(normal);

            // Rewrites a formula address's raw data in place. It takes the first device matching
            // deviceFilter, a register key built from the recipe id with WordIndex, and a main
            // address parsed from the text after the last underscore of the recipe address. For
            // example, "X_12" gives 12. The register identity comes from the first formula
            // register matching registerFilter.
            void BindFormulaAddress(object address, Func<IDevice, bool> deviceFilter,
                Func<IFormulaRegister, bool> registerFilter)
            {
                var device = deviceService.Devices.FirstOrDefault(deviceFilter);
                var registerKey = new FormulaRegisterKey(GetRecipeId(address), FormulaRegisterType.WordIndex);
                var raw = (AddressRawData)GetRawAddress(address);
                raw.DeviceId = GetDeviceId(device);
                raw.FormulaRegisterId = registerKey;
                SetMainAddress(raw,
                    ParseUnsigned(((IEnumerable<string>)SplitText(GetRecipeAddress(address), new[] { '_' }))
                        .LastOrDefault()));
                var register = formulaService.FormulaRegisters.FirstOrDefault(registerFilter);
                raw.RegisterId = new RegisterIdentity(GetRegisterId(register), GetAddressWidth(register));
            }

            // Expects the address to be AddressData carrying a label id, and returns the address
            // stored for that label.
            object ResolveLabel(object address)
            {
                return GetLabelAddress(labelService.Labels.GetValue(((AddressData)address).AddressLabelId.Value));
            }

            // Binds using the services' record source and lookup tables together with the model's
            // data type.
            Var Bind(object address)
            {
                return (Var)ForwardToBinding(address, GetRecordSource(services), GetDataType(normal), deviceService,
                    labelService, GetLookupTable(services), GetDefaultItems(services));
            }

            // Numeric input returns straight from Bind, so it skips the tag lookup, BCD rewrite
            // and TagDefined handling that follow.
            if (usage == OperationAttrib.NumericInput)
            {
                if (ReadWriteAddressDiffers(normal))
                {
                    if (IsFormulaAddress(writeAddress))
                    {
                        BindFormulaAddress(writeAddress, DelegateCache.Instance.IsDeviceTypeSix5,
                            context.IsWriteAddressMatch);
                    }

                    return Bind(writeAddress);
                }

                if (IsFormulaAddress(readAddress))
                {
                    BindFormulaAddress(readAddress, DelegateCache.Instance.IsDeviceTypeSix6,
                        context.IsReadAddressRegister);
                }

                return Bind(readAddress);
            }

            // Char input applies the same formula rewrite as the numeric branch, but with
            // different device and register filters.
            if (ReadWriteAddressDiffers(normal))
            {
                if (IsFormulaAddress(writeAddress))
                {
                    BindFormulaAddress(writeAddress, DelegateCache.Instance.IsDeviceTypeSix3,
                        context.MatchesRegisterEntry);
                }
            }
            else if (IsFormulaAddress(readAddress))
            {
                BindFormulaAddress(readAddress, DelegateCache.Instance.IsDeviceTypeSix4, context.IsReadAddressMatch);
            }

            // For a label address, the tag name and device id come from the resolved label's
            // writable tag; otherwise they come from the address's raw data.
            string tagName;
            Guid tagDeviceId;
            if (ReadWriteAddressDiffers(normal))
            {
                if (IsLabelAddress(writeAddress))
                {
                    var label = ResolveLabel(writeAddress);
                    tagName = (string)GetWritableTagName(label);
                    tagDeviceId = GetWritableDeviceId(label);
                }
                else
                {
                    var writeRaw = GetRawAddress(writeAddress);
                    tagName = (string)GetRawTagName(writeRaw);
                    tagDeviceId = ((AddressRawData)writeRaw).DeviceId.Value;
                }
            }
            else if (IsLabelAddress(readAddress))
            {
                var label = ResolveLabel(readAddress);
                tagName = (string)GetWritableTagName(label);
                tagDeviceId = GetWritableDeviceId(label);
            }
            else
            {
                var readRawData = GetRawAddress(readAddress);
                tagName = (string)GetRawTagName(readRawData);
                tagDeviceId = ((AddressRawData)readRawData).DeviceId.Value;
            }

            // LastSource persists across calls; if no current project exists it stays null, and
            // loading is attempted again on the next call.
            if (LastSource == null)
            {
                var project = GetCurrentProject(GetProjectService());
                LastSource = project != null ? GetVariableTagLibrary(GetProjectServices(project)) : null;
            }

            var variableTag = (VariableTagItemData)FindVariableTag(LastSource, tagName, tagDeviceId);
            // A found tag that is not an array forces the effective address's length to 1.
            if (variableTag != null && !IsArrayVariableTag(variableTag))
            {
                SetAddressLength3(ReadWriteAddressDiffers(normal) ? writeAddress : readAddress, 1);
            }

            var readData = (AddressData)readAddress;
            // Both BCD types are rewritten to UInt16 on the read address object itself, so the
            // model's address data is changed.
            if (readData.DataType == DataType.BCD16 || readData.DataType == DataType.BCD32)
            {
                readData.DataType = DataType.UInt16;
            }

            var readRaw = (AddressRawData)GetRawAddress(readAddress);
            if (readRaw != null)
            {
                // Keeps the Guid.Empty default when the write address has neither raw data nor a
                // label.
                var writeDeviceId = Guid.Empty;
                if (ReadWriteAddressDiffers(normal))
                {
                    var writeRaw = (AddressRawData)GetRawAddress(writeAddress);
                    if (writeRaw != null)
                    {
                        writeDeviceId = writeRaw.DeviceId.Value;
                    }
                    else if (IsLabelAddress(writeAddress))
                    {
                        writeDeviceId = GetWritableDeviceId(ResolveLabel(writeAddress));
                    }
                }

                // The PLC id comes from the write address's device when the addresses differ, and
                // from the read raw data's device otherwise.
                var plcId = deviceService.GetPLCIdByDeviceId(ReadWriteAddressDiffers(normal)
                    ? writeDeviceId
                    : readRaw.DeviceId.Value);
                // Tag-defined binding needs a PLC id accepted by CheckVariableTagDevice and a
                // non-blank tag name on the read raw data. Both the address and its raw data are
                // marked TagDefined before Bind runs.
                if (plcId.HasValue && CheckVariableTagDevice(GetDefaultItems(services), plcId.Value) &&
                    !IsBlankText(GetRawTagName(readRaw)))
                {
                    readData.DataType = DataType.TagDefined;
                    SetRawDataType(readRaw, DataType.TagDefined);
                    var tagVar = Bind(ReadWriteAddressDiffers(normal) ? writeAddress : readAddress);
                    BitHelper.SetBits(ref tagVar._flag, 12, 4, 0);
                    return tagVar;
                }
            }

            // Fallback path: compiles the effective address with the same services as Bind,
            // passing false as the final argument.
            var result = AddressCompiler.RegisterCompiler.BuildAddressValue(
                ReadWriteAddressDiffers(normal) ? writeAddress : readAddress, GetRecordSource(services),
                deviceService, labelService, GetLookupTable(services), GetDefaultItems(services), false);
            // Applies the same SetBits call to _flag as the tag-defined return does.
            BitHelper.SetBits(ref result._flag, 12, 4, 0);
            return result;
        }
    }
}

/*
 * Turns a numeric/character part model into a Var bound to the part's read address, and edits that
 * model's address data in place along the way. The model, its normal data, the read address and
 * the services from context feed a branch on the operation attribute. Numeric display and input
 * coerce password data types and word counts. They also rewrite formula addresses, then forward to
 * the binding builder. Character display and input rewrite formula addresses and resolve the tag
 * name and device id. They look the tag up in the shared LastSource library, adjust length and
 * type, and build either a tag-defined binding or a register value. Any other attribute yields
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Torvoto;
using Torvoto.Collection;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Address;
using NumericCharPart = FenviDor.Hmi.Components.Parts.NumericCharPart;

namespace ComponentAccessors
{
    internal static partial class ComponentConverter
    {
        /// <summary>
        /// Expects source to be a NumericCharModel; context is read only through GetServices.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Var BuildVariable(this object source, object context)
        {
            // The model sits in a holder so the MatchReadRegister and MatchScanRegister predicates
            // used below can see it.
            var holder = new ModelHolder();
            holder.obj = (FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericCharModel)source;

            object normalData = GetNormalData(holder.obj);
            object readAddress = GetReadAddress(normalData);
            object services = GetServices(context);
            var attrib = GetOperationAttrib(normalData);

            if (attrib == NumericCharPart.OperationAttrib.NumericDisplay || attrib == NumericCharPart.OperationAttrib.NumericInput)
            {
                if (IsPassword(normalData))
                {
                    // The password data type wins over the display type; for example, UInt16 with
                    // a UInt32 password type becomes UInt32.
                    if (GetDataType(normalData) != GetPasswordDataType(normalData))
                    {
                        SetDataType(normalData, GetPasswordDataType(normalData));
                    }

                    // UInt32 needs two words, so address length and occupied word count are set
                    // together. The write address is only touched when it differs from the read
                    // address.
                    if (GetPasswordDataType(normalData) == DataType.UInt32)
                    {
                        if (GetOccupiedWord(readAddress) != 2)
                        {
                            SetAddressLength2(readAddress, 2);
                            SetOccupiedWord(readAddress, 2);
                        }

                        if (ReadWriteAddressDiffers(normalData))
                        {
                            object writeAddress = GetNumericWriteAddress(normalData);
                            if (GetOccupiedWord(writeAddress) != 2)
                            {
                                SetAddressLength2(writeAddress, 2);
                                SetOccupiedWord(writeAddress, 2);
                            }
                        }
                    }
                }

                // Points a formula address at the first device matching the delegate and keys it
                // by recipe id with WordIndex. Its main address comes from the last '_'-separated
                // segment of the recipe address, so "X_Y_12" gives 12. The register identity comes
                // from the first register accepted by MatchReadRegister.
                if (IsFormulaAddress(readAddress))
                {
                    IDevice device = ((IReadonlyDeviceService)GetCachedItems(services)).Devices
                        .FirstOrDefault(DelegateCache.Instance.IsDeviceTypeSix1);
                    var rawAddress = (AddressRawData)GetRawAddress(readAddress);
                    rawAddress.DeviceId = GetDeviceId(device);
                    var registerKey = new FormulaRegisterKey(GetRecipeId(readAddress), FormulaRegisterType.WordIndex);
                    rawAddress.FormulaRegisterId = registerKey;
                    SetMainAddress(rawAddress, ParseUnsigned(((IEnumerable<string>)SplitText(GetRecipeAddress(readAddress), new[] { '_' })).LastOrDefault()));
                    IFormulaRegister register = ((IReadonlyFormulaService)InvokeLookup(services)).FormulaRegisters
                        .FirstOrDefault(holder.MatchReadRegister);
                    rawAddress.RegisterId = new RegisterIdentity(GetRegisterId(register), GetAddressWidth(register));
                }

                // The numeric result is returned as built, without the flag change the character
                // path applies.
                return (Var)ForwardToBinding(readAddress, GetRecordSource(services), GetDataType(normalData), GetCachedItems(services), GetPendingItems(services), GetLookupTable(services), GetDefaultItems(services));
            }

            // Only the two character attributes continue past this point.
            if (attrib != NumericCharPart.OperationAttrib.CharDisplay && attrib != NumericCharPart.OperationAttrib.CharInput)
            {
                return null;
            }

            // Same formula rewrite as the numeric branch, but with a different device predicate
            // and MatchScanRegister.
            if (IsFormulaAddress(readAddress))
            {
                IDevice device = ((IReadonlyDeviceService)GetCachedItems(services)).Devices
                    .FirstOrDefault(DelegateCache.Instance.IsDeviceTypeSix2);
                var rawAddress = (AddressRawData)GetRawAddress(readAddress);
                rawAddress.DeviceId = GetDeviceId(device);
                var registerKey = new FormulaRegisterKey(GetRecipeId(readAddress), FormulaRegisterType.WordIndex);
                rawAddress.FormulaRegisterId = registerKey;
                SetMainAddress(rawAddress, ParseUnsigned(((IEnumerable<string>)SplitText(GetRecipeAddress(readAddress), new[] { '_' })).LastOrDefault()));
                IFormulaRegister register = ((IReadonlyFormulaService)InvokeLookup(services)).FormulaRegisters
                    .FirstOrDefault(holder.MatchScanRegister);
                rawAddress.RegisterId = new RegisterIdentity(GetRegisterId(register), GetAddressWidth(register));
            }

            string tagName;
            Guid deviceId;
            // For a label address, the tag name and device id come from the label's own address.
            // This assumes AddressLabelId has a value and the label exists.
            if (IsLabelAddress(readAddress))
            {
                IKeyBasedReadonlyCollection<Guid, IAddressLabel> labels = ((IReadonlyAddressLabelService)GetPendingItems(services)).Labels;
                object labelAddress = GetLabelAddress(labels.GetValue(((AddressData)readAddress).AddressLabelId.Value));
                tagName = (string)GetWritableTagName(labelAddress);
                deviceId = GetWritableDeviceId(labelAddress);
            }
            else
            {
                tagName = (string)GetRawTagName(GetRawAddress(readAddress));
                deviceId = ((AddressRawData)GetRawAddress(readAddress)).DeviceId.Value;
            }

            // LastSource persists between calls. If there is no current project it stays null and
            // the lookup is tried again next call.
            if (LastSource == null)
            {
                object project = GetCurrentProject(GetProjectService());
                LastSource = project != null ? GetVariableTagLibrary(GetProjectServices(project)) : null;
            }

            var tag = (VariableTagItemData)FindVariableTag(LastSource, tagName, deviceId);
            // A tag that is found and is not an array gets an address length of 1.
            if (tag != null && !IsArrayVariableTag(tag))
            {
                SetAddressLength3(readAddress, 1);
            }

            DataType? dataType = ((AddressData)readAddress).DataType;
            // Float and Double are shown as UInt16 in the character path.
            if (dataType == DataType.Float || dataType == DataType.Double)
            {
                ((AddressData)readAddress).DataType = DataType.UInt16;
            }

            if (GetRawAddress(readAddress) != null)
            {
                var deviceService = (IReadonlyDeviceService)GetCachedItems(services);
                int? plcId = deviceService.GetPLCIdByDeviceId(((AddressRawData)GetRawAddress(readAddress)).DeviceId.Value);
                // Tag-defined binding needs three things: a PLC id for the device, a passing
                // variable tag device check and a non-blank raw tag name. The address and raw
                // address then both switch to TagDefined.
                if (plcId.HasValue
                    && CheckVariableTagDevice(GetDefaultItems(services), plcId.Value)
                    && !IsBlankText(GetRawTagName(GetRawAddress(readAddress))))
                {
                    ((AddressData)readAddress).DataType = DataType.TagDefined;
                    SetRawDataType(GetRawAddress(readAddress), DataType.TagDefined);
                    var variable = (Var)ForwardToBinding(readAddress, GetRecordSource(services), GetDataType(normalData), GetCachedItems(services), GetPendingItems(services), GetLookupTable(services), GetDefaultItems(services));
                    // Both character-path returns pass the same arguments to BitHelper.SetBits on
                    // _flag.
                    BitHelper.SetBits(ref variable._flag, 12, 4, 0);
                    return variable;
                }
            }

            // Fallback when no raw address exists or the tag-defined conditions fail; the register
            // compiler is called with its last flag false.
            Var compiled = AddressCompiler.RegisterCompiler.BuildAddressValue(readAddress, GetRecordSource(services), GetCachedItems(services), GetPendingItems(services), GetLookupTable(services), GetDefaultItems(services), false);
            BitHelper.SetBits(ref compiled._flag, 12, 4, 0);
            return compiled;
        }
    }
}

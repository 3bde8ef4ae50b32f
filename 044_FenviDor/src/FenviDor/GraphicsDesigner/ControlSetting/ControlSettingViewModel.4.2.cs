/*
 * Converts stored address and word-condition DTOs into the info DTOs that the control settings
 * dialog edits. BuildAddressInfo copies an AddressDto and its raw part field by field. It fills
 * missing ids with fresh GUIDs and missing enums with fixed defaults, and calls itself for nested
 * station, sub-index and reference addresses. BuildWordConditionInfo converts both operands of a
 * condition through BuildNumberInfo, which uses ToNumberType to turn a constant into a Float
 * number and an input into a String number that carries a built address.
 */
using FenviDor.Components.Common;
using FenviDor.Components.Parts;
using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;
using FenviDor.View;
using System;

namespace FenviDor.GraphicsDesigner.ControlSetting
{
    public partial class ControlSettingViewModel : DialogScreenBase<ControlSettingsPropertyInfo>
    {
        /// <summary>
        /// Recursion stops only when the nested flags in the data are off, so the depth of the
        /// result follows the depth of the stored address graph.
        /// </summary>
        private AddressInfoDto BuildAddressInfo(AddressDto address)
        {
            AddressInfoDto typeInfo = new AddressInfoDto();
            // For sources older than version 4, the sub-index type set here is overwritten later
            // from the raw data. The default word index remains unless the String sub-index case
            // below replaces it.
            if (GetVersion(address) < 4)
            {
                SetNewSubAddressIndexType(typeInfo, NumberTypeDto.Float);
                SetNewSubAddressIndex(typeInfo, FetchDefaultWordAddress());
            }
            SetAddressTypeDto(typeInfo, GetAddressType(address));
            SetIsLabelAddress(typeInfo, GetIsLabelAddress(address));

            Guid? deviceId = address.AddressLabelId;
            // A null label id is replaced by a newly generated GUID, so every built address
            // carries a non-null label id.
            if (deviceId.HasValue)
            {
                deviceId = address.AddressLabelId;
                SetAddressLabelId(typeInfo, ParseGuid(deviceId.ToString()));
            }
            else
            {
                SetAddressLabelId(typeInfo, CreateNewGuid());
            }

            // The device id and formula id below follow the same pattern as the label id: copy the
            // stored GUID, or generate a new one when none is stored.
            deviceId = ((AddressRawDto)GetRaw(address)).DeviceId;
            if (deviceId.HasValue)
            {
                deviceId = ((AddressRawDto)GetRaw(address)).DeviceId;
                SetDeviceId(typeInfo, ParseGuid(deviceId.ToString()));
            }
            else
            {
                SetDeviceId(typeInfo, CreateNewGuid());
            }

            SetStationNO(typeInfo, GetStationNo(GetRaw(address)));
            SetUseStationReference(typeInfo, GetUseStationAddress(GetRaw(address)));
            // The station address is built recursively only when the station-reference flag copied
            // just above is set.
            if (GetUseStationReference(typeInfo))
            {
                SetStationAddress(typeInfo, BuildAddressInfo((AddressDto)GetStationAddress(GetRaw(address))));
            }
            SetUseByteReference(typeInfo, GetUseWordRegisterAsBit(GetRaw(address)));

            uint? registerId = ((AddressRawDto)GetRaw(address)).RegisterId;
            // A stored RegisterId of 65535 is handled like a missing one, and the result keeps its
            // default register id.
            if (registerId.HasValue && registerId.Value != 65535u)
            {
                registerId = ((AddressRawDto)GetRaw(address)).RegisterId;
                SetRegisterId(typeInfo, registerId.Value);
            }

            deviceId = ((AddressRawDto)GetRaw(address)).FomulaId;
            if (deviceId.HasValue)
            {
                deviceId = ((AddressRawDto)GetRaw(address)).FomulaId;
                SetFormulaId(typeInfo, ParseGuid(deviceId.ToString()));
            }
            else
            {
                SetFormulaId(typeInfo, CreateNewGuid());
            }

            FormulaRegisterTypeDto? formulaRegisterType = ((AddressRawDto)GetRaw(address)).FormulaRegisterType;
            // A missing formula register type falls back to D.
            if (formulaRegisterType.HasValue)
            {
                formulaRegisterType = ((AddressRawDto)GetRaw(address)).FormulaRegisterType;
                SetFormulaRegisterType(typeInfo, formulaRegisterType.Value);
            }
            else
            {
                SetFormulaRegisterType(typeInfo, FormulaRegisterTypeDto.D);
            }

            SetSubAddressIndex(typeInfo, GetSubAddressIndex(GetRaw(address)));
            SetMainAddress(typeInfo, GetMainAddress(GetRaw(address)));
            SetSubAddress(typeInfo, GetSubAddress(GetRaw(address)));
            SetTagName(typeInfo, GetTagName(GetRaw(address)));
            SetNewSubAddressIndexType(typeInfo, GetNewSubAddressIndexType(GetRaw(address)));
            // The sub-address index holds a nested address only for non-label addresses whose
            // index type is String. Otherwise it keeps the value already in the result.
            if (!GetIsLabelAddress2(typeInfo) && GetNewSubAddressIndexType(GetRaw(address)) == NumberTypeDto.String)
            {
                SetNewSubAddressIndex(typeInfo, BuildAddressInfo((AddressDto)GetNewSubAddressIndex(GetRaw(address))));
            }

            SpeedTypeDto? speed = address.Speed;
            // A missing speed and any value outside Low, Normal and Fast both map to Low.
            if (speed.HasValue)
            {
                switch (speed.GetValueOrDefault())
                {
                    case SpeedTypeDto.Low:
                        SetSpeed(typeInfo, SpeedTypeDto.Low);
                        break;
                    case SpeedTypeDto.Normal:
                        SetSpeed(typeInfo, SpeedTypeDto.Normal);
                        break;
                    case SpeedTypeDto.Fast:
                        SetSpeed(typeInfo, SpeedTypeDto.Fast);
                        break;
                    default:
                        SetSpeed(typeInfo, SpeedTypeDto.Low);
                        break;
                }
            }
            else
            {
                SetSpeed(typeInfo, SpeedTypeDto.Low);
            }

            SetUseAddressReference(typeInfo, GetUseIndex(address));
            // Both visibility flags are set to true for every built address, whatever the source
            // contains.
            SetUseAddressReferenceIsVisible(typeInfo, true);
            SetAddressLabelIsVisible(typeInfo, true);
            if (GetUseAddressReference(typeInfo))
            {
                SetAddressReference(typeInfo, BuildAddressInfo((AddressDto)GetIndexAddress(address)));
            }

            DataTypeDto? dataType = address.DataType;
            // A null DataType leaves the result's data type at its default.
            if (dataType.HasValue)
            {
                dataType = address.DataType;
                SetDataType(typeInfo, dataType.Value);
            }

            SetUseOffset(typeInfo, GetUseOffset(address));
            SetOffset(typeInfo, GetOffset(address));

            // The occupied word count becomes a bit count for Constant addresses and a word count
            // for Variable addresses, with 0 raised to 1. For example, 3 stays 3 and 0 becomes 1.
            // Other address types set neither count.
            AddressTypeDto addressType = GetAddressType2(typeInfo);
            if (addressType == AddressTypeDto.Constant)
            {
                if (GetOccupiedWord(address) != 0)
                    SetBitCount(typeInfo, GetOccupiedWord(address));
                else
                    SetBitCount(typeInfo, 1);
            }
            else if (addressType == AddressTypeDto.Variable)
            {
                if (GetOccupiedWord(address) != 0)
                    SetWordCount(typeInfo, GetOccupiedWord(address));
                else
                    SetWordCount(typeInfo, 1);
            }

            // The result is marked as version 4 whatever the source version was.
            SetVersion2(typeInfo, 4);
            return typeInfo;
        }

        /// <summary>
        /// The comparators and relationship are copied as they are. Both operands are converted by
        /// BuildNumberInfo, so an unknown variable type in either operand throws.
        /// </summary>
        private WordConditionInfoDto BuildWordConditionInfo(WordConditionDto condition)
        {
            WordConditionInfoDto result = new WordConditionInfoDto();
            SetComparatorA(result, GetComparatorA(condition));
            SetComparatorB(result, GetComparatorB(condition));
            SetRelationshipAB(result, GetRelationship(condition));
            SetAValue(result, BuildNumberInfo((VariableDto)GetVariableA(condition)));
            SetBValue(result, BuildNumberInfo((VariableDto)GetVariableB(condition)));
            return result;
        }

        private NumberInfoDto BuildNumberInfo(VariableDto variable)
        {
            NumberInfoDto result = new NumberInfoDto();
            // ToNumberType throws for any type other than Constant or Input, so only those two
            // types reach the branches below.
            SetNumberType(result, ToNumberType(GetVariableType(variable)));
            VariableTypeDto type = GetVariableType(variable);
            if (type == VariableTypeDto.Constant)
            {
                SetConstant(result, ConvertToDouble(GetConstant(variable)));
                SetVariable(result, null);
            }
            else if (type == VariableTypeDto.Input)
            {
                // An input operand has its constant reset to 0.0 and carries its value as a built
                // address instead.
                SetConstant(result, 0.0);
                SetVariable(result, BuildAddressInfo((AddressDto)GetVariable(variable)));
            }
            return result;
        }

        private NumberTypeDto ToNumberType(VariableTypeDto type)
        {
            switch (type)
            {
                case VariableTypeDto.Constant:
                    return NumberTypeDto.Float;
                case VariableTypeDto.Input:
                    return NumberTypeDto.String;
                default:
                    // The message joins "unknown type:", the runtime type name of the value, "."
                    // and the value's enum name.
                    throw new InvalidCastException((string)ConcatFourStrings("unknown type:", GetObjectType(type)?.ToString(), ".", type.ToString()));
            }
        }
    }
}

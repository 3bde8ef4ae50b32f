/*
 * Converts stored address, word-condition and variable DTOs into the info DTOs that the control
 * settings dialog edits. BuildWordConditionInfo builds its A and B operands through
 * BuildNumberInfo. BuildNumberInfo calls BuildAddressInfo when an operand is an address.
 * BuildAddressInfo calls itself for station, sub-address index and index addresses, so nested
 * references are converted to any depth. Each call returns a new info object and reads only its
 * argument, so the methods can be called in any order.
 */
using System;
using FenviDor.Components.Common;
using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;
using FenviDor.View;

namespace FenviDor.GraphicsDesigner.ControlSetting
{
    public partial class ControlSettingViewModel : DialogScreenBase<Components.Parts.ControlSettingsPropertyInfo>
    {
        /// <summary>
        /// Missing optional fields get fixed defaults, such as the empty id, the Word register type
        /// and the Normal speed. Every result is stamped with version 4 before it is returned.
        /// </summary>
        private AddressInfoDto BuildAddressInfo(AddressDto address)
        {
            AddressInfoDto info = new AddressInfoDto();
            if (GetAddressVersion(address) < 4)
            {
                SetNewSubAddressIndexType(info, NumberTypeDto.Constant);
                SetNewSubAddressIndex(info, CreateWordAddress());
            }
            SetAddressInfoDtoType(info, GetAddressDtoType(address));
            SetIsLabelAddress(info, GetIsLabelAddress(address));

            // A missing label id becomes the empty id (new Guid()) rather than null. Device
            // and formula ids below follow the same rule.
            Guid? id = address.AddressLabelId;
            if (id.HasValue)
            {
                SetAddressLabelId(info, ParseGuid(id.ToString()));
            }
            else
            {
                SetAddressLabelId(info, CreateAddressLabelId());
            }

            // The raw address is fetched again for each field and cast to AddressRawDto; the cast
            // throws InvalidCastException if the raw object is of another type.
            id = ((AddressRawDto)GetRawAddress(address)).DeviceId;
            if (id.HasValue)
            {
                SetDeviceId(info, ParseGuid(id.ToString()));
            }
            else
            {
                SetDeviceId(info, CreateAddressLabelId());
            }

            SetStationNo(info, GetStationNo(GetRawAddress(address)));
            SetUseStationReference(info, GetUseStationAddress(GetRawAddress(address)));
            // The station address is converted only when the flag copied just above is set;
            // otherwise the info keeps its default station address.
            if (GetUseStationReference(info))
            {
                SetStationAddress(info, BuildAddressInfo((AddressDto)GetStationAddress(GetRawAddress(address))));
            }
            SetUseByteReference(info, GetUseWordRegisterAsBit(GetRawAddress(address)));

            uint? registerId = ((AddressRawDto)GetRawAddress(address)).RegisterId;
            // A missing register id, or 65535, marks no register, so the info keeps its default register id.
            if (registerId.HasValue && registerId != 65535u)
            {
                SetRegisterId(info, ((AddressRawDto)GetRawAddress(address)).RegisterId.Value);
            }

            id = ((AddressRawDto)GetRawAddress(address)).FomulaId;
            if (id.HasValue)
            {
                SetFormulaId(info, ParseGuid(id.ToString()));
            }
            else
            {
                SetFormulaId(info, CreateAddressLabelId());
            }

            // A null formula register type falls back to Word.
            FormulaRegisterTypeDto? formulaRegisterType = ((AddressRawDto)GetRawAddress(address)).FormulaRegisterType;
            if (formulaRegisterType.HasValue)
            {
                SetFormulaRegisterType(info, ((AddressRawDto)GetRawAddress(address)).FormulaRegisterType.Value);
            }
            else
            {
                SetFormulaRegisterType(info, FormulaRegisterTypeDto.Word);
            }

            SetSubAddressIndex(info, GetSubAddressIndex(GetRawAddress(address)));
            SetMainAddress(info, GetMainAddress(GetRawAddress(address)));
            SetSubAddress(info, GetSubAddress(GetRawAddress(address)));
            SetTagName(info, GetTagName(GetRawAddress(address)));
            SetNewSubAddressIndexType(info, GetNewSubAddressIndexType(GetRawAddress(address)));
            // A variable sub-address index is converted recursively only for non-label addresses.
            // Label addresses keep the index set earlier, which may be the constant word address
            // from the version check.
            if (!GetIsLabelAddress2(info) && GetNewSubAddressIndexType(GetRawAddress(address)) == NumberTypeDto.Variable)
            {
                SetNewSubAddressIndex(info, BuildAddressInfo((AddressDto)GetNewSubAddressIndex(GetRawAddress(address))));
            }

            SpeedTypeDto? speed = address.Speed;
            if (speed.HasValue)
            {
                // Each known speed maps to itself, and an undefined enum value falls back to
                // Normal, the same as a null speed.
                switch (speed.GetValueOrDefault())
                {
                    case SpeedTypeDto.Normal:
                        SetSpeed(info, SpeedTypeDto.Normal);
                        break;
                    case SpeedTypeDto.Fast:
                        SetSpeed(info, SpeedTypeDto.Fast);
                        break;
                    case SpeedTypeDto.Slow:
                        SetSpeed(info, SpeedTypeDto.Slow);
                        break;
                    default:
                        SetSpeed(info, SpeedTypeDto.Normal);
                        break;
                }
            }
            else
            {
                SetSpeed(info, SpeedTypeDto.Normal);
            }

            SetUseAddressReference(info, GetUseIndex(address));
            // Both visibility flags are set to true for every address, whatever the input holds.
            SetUseAddressReferenceIsVisible(info, true);
            SetAddressLabelIsVisible(info, true);
            if (GetUseAddressReference(info))
            {
                SetIndexAddress(info, BuildAddressInfo((AddressDto)GetIndexAddress(address)));
            }

            // A null data type leaves the info's default data type in place.
            DataTypeDto? dataType = address.DataType;
            if (dataType.HasValue)
            {
                SetDataType(info, address.DataType.Value);
            }

            SetUseOffset(info, GetUseOffset(address));
            SetOffset(info, GetOffset(address));

            // The occupied-word value becomes the bit or word count, and 0 is raised to 1. For
            // example, 3 gives a count of 3 and 0 gives 1. Other address types set neither count.
            AddressTypeDto addressType = GetAddressType(info);
            if (addressType == AddressTypeDto.Bit)
            {
                if (GetOccupiedWord(address) != 0)
                {
                    SetBitCount(info, GetOccupiedWord(address));
                }
                else
                {
                    SetBitCount(info, 1);
                }
            }
            else if (addressType == AddressTypeDto.Word)
            {
                if (GetOccupiedWord(address) != 0)
                {
                    SetWordCount(info, GetOccupiedWord(address));
                }
                else
                {
                    SetWordCount(info, 1);
                }
            }

            SetVersion2(info, 4);
            return info;
        }

        /// <summary>
        /// Both operands go through BuildNumberInfo, so each can be a constant or an address with
        /// its own nested references.
        /// </summary>
        private WordConditionInfoDto BuildWordConditionInfo(WordConditionDto condition)
        {
            WordConditionInfoDto info = new WordConditionInfoDto();
            SetComparatorA(info, GetComparatorA(condition));
            SetComparatorB(info, GetComparatorB(condition));
            SetRelationshipAB(info, GetRelationship(condition));
            SetAValue(info, BuildNumberInfo((VariableDto)GetVariableA(condition)));
            SetBValue(info, BuildNumberInfo((VariableDto)GetVariableB(condition)));
            return info;
        }

        /// <summary>
        /// 数值
        /// </summary>
        /// <param name="variable"></param>
        /// <returns></returns>
        private NumberInfoDto BuildNumberInfo(VariableDto variable)
        {
            // The number type is converted before the branch, so a variable type other than
            // Constant or Variable throws here. That means the fall-through past both branches is
            // never reached.
            NumberInfoDto info = new NumberInfoDto();
            SetNumberType(info, ConvertToNumberType(GetVariableType(variable)));
            VariableTypeDto variableType = GetVariableType(variable);
            if (variableType == VariableTypeDto.Constant)
            {
                // A constant operand clears the address part, and an address operand sets the
                // constant to 0, so only one side ever carries a value.
                SetConstant(info, ConvertToDouble(GetConstant(variable)));
                SetVariable(info, null);
            }
            else if (variableType == VariableTypeDto.Variable)
            {
                SetConstant(info, 0d);
                SetVariable(info, BuildAddressInfo((AddressDto)GetVariable(variable)));
            }
            return info;
        }

        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="variableType"></param>
        /// <returns></returns>
        private NumberTypeDto ConvertToNumberType(VariableTypeDto variableType)
        {
            // Only Constant and Variable are mapped. Any other value throws InvalidCastException,
            // and its message names the value's type and the value itself.
            switch (variableType)
            {
                case VariableTypeDto.Constant:
                    return NumberTypeDto.Constant;
                case VariableTypeDto.Variable:
                    return NumberTypeDto.Variable;
                default:
                    throw new InvalidCastException((string)ConcatStrings("unknown type:", GetObjectType(variableType)?.ToString(), ".", variableType.ToString()));
            }
        }
    }
}

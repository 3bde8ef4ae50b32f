/*
 * Static accessors on PublicPropertyViewModel that take plain objects, cast each to a fixed
 * condition, visibility, display-setting or address type, and read or write one member or call one
 * factory. They fall into families: bit and word logic conditions; word comparisons with A and B
 * operands; display settings with a condition; visibility info with user-level, permission and
 * logic flags and a condition collection; effective-condition data; and address fields. Address
 * fields are read from AddressDto and AddressRawDto and written into AddressInfoDto, mostly
 * through same-named getter and setter pairs. The class keeps no state here, and the only call
 * order is the one the caller chooses. A few wrappers cover Guid creation and parsing, number
 * conversion, exception messages and a message box.
 */
using System;
using System.Windows;
using FenviDor.Components;
using FenviDor.Components.Common;
using FenviDor.Components.Common.Condition;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;
using FenviDor.View;
using BitStatusTypeDto = FenviDor.Components.Common.Condition.BitStatusTypeDto;
using VisibilityType = FenviDor.Hmi.Components.Graphicses.VisibilityType;

namespace FenviDor.GraphicsDesigner.PublicProperty
{
    public partial class PublicPropertyViewModel : DialogScreenBase<PublicPropertyInfo>
    {
        /// <summary>
        /// Casts condition to BitLogicConditionDto. An object of another type throws
        /// InvalidCastException and a null target throws NullReferenceException; the same holds for
        /// every accessor below that casts an argument and then touches a member.
        /// </summary>
        internal static void SetBitLogicStatus(object condition, BitStatusTypeDto status)
        {
            ((BitLogicConditionDto)condition).BitStatus = status;
        }

        /// <summary>
        /// Both arguments are cast, so item must be a LogicConditionItemDto and wordLogic a
        /// WordLogicConditionDto, or the cast throws before anything is assigned.
        /// </summary>
        internal static void SetLogicItemWordLogic(object item, object wordLogic)
        {
            ((LogicConditionItemDto)item).WordLogic = (WordLogicConditionDto)wordLogic;
        }

        /// <summary>
        /// Returns WordLogic as object, so it can go straight into SetWordLogicAddress,
        /// GetWordLogicAddress or GetWordLogicCondition, which cast it back to
        /// WordLogicConditionDto.
        /// </summary>
        internal static object GetLogicItemWordLogic(object item)
        {
            return ((LogicConditionItemDto)item).WordLogic;
        }

        internal static void SetWordLogicAddress(object wordLogic, object address)
        {
            ((WordLogicConditionDto)wordLogic).Address = (AddressDto)address;
        }

        /// <summary>
        /// Reads the WordAddressInfo that SetVisibilityWordAddressInfo writes on the same
        /// GraphicsVisibilityConditionInfoDto.
        /// </summary>
        internal static object GetVisibilityConditionWordAddress(object condition)
        {
            return ((GraphicsVisibilityConditionInfoDto)condition).WordAddressInfo;
        }

        internal static void SetWordLogicCondition(object wordLogic, object wordCondition)
        {
            ((WordLogicConditionDto)wordLogic).WordCondition = (WordConditionDto)wordCondition;
        }

        /// <summary>
        /// SetVisibilityConditionValue assigns a WordConditionInfoDto to this property, so the
        /// value returned here can feed GetWordConditionAValue, GetWordConditionBValue or
        /// ConvertToWordConditionDto.
        /// </summary>
        internal static object GetVisibilityConditionValue(object condition)
        {
            return ((GraphicsVisibilityConditionInfoDto)condition).ConditionValue;
        }

        /// <summary>
        /// Returns the A operand. SetWordConditionAValue only accepts a NumberInfoDto for the same
        /// slot.
        /// </summary>
        internal static object GetWordConditionAValue(object wordCondition)
        {
            return ((WordConditionInfoDto)wordCondition).AValue;
        }

        /// <summary>
        /// Builds a NumberInfoDto with NumberInfoDto.Default() and hands it back as object, ready
        /// for SetWordConditionAValue or SetWordConditionBValue and the NumberInfo setters.
        /// </summary>
        internal static object CreateDefaultNumberInfo()
        {
            return NumberInfoDto.Default();
        }

        internal static void SetWordConditionAValue(object wordCondition, object value)
        {
            ((WordConditionInfoDto)wordCondition).AValue = (NumberInfoDto)value;
        }

        /// <summary>
        /// B operand counterpart of GetWordConditionAValue; SetWordConditionBValue writes the same
        /// property.
        /// </summary>
        internal static object GetWordConditionBValue(object wordCondition)
        {
            return ((WordConditionInfoDto)wordCondition).BValue;
        }

        internal static void SetWordConditionBValue(object wordCondition, object value)
        {
            ((WordConditionInfoDto)wordCondition).BValue = (NumberInfoDto)value;
        }

        /// <summary>
        /// Turns the info form into a WordConditionDto through ToWordConditionDto. The comparator,
        /// relationship and variable getters cast to WordConditionDto, whereas the matching setters
        /// cast to WordConditionInfoDto, so each call must receive the form it expects.
        /// </summary>
        internal static object ConvertToWordConditionDto(object wordCondition)
        {
            return ((WordConditionInfoDto)wordCondition).ToWordConditionDto();
        }

        /// <summary>
        /// This setter and the two that follow write one member each of
        /// DisplaySettingsWithConditionInfoDto: Position, DisplaySettingInfo and Settings.
        /// </summary>
        internal static void SetDisplayConditionPosition(object info, object position)
        {
            ((DisplaySettingsWithConditionInfoDto)info).Position = (GraphicsPositionDto)position;
        }

        internal static void SetDisplayConditionSettingInfo(object info, object displaySettingInfo)
        {
            ((DisplaySettingsWithConditionInfoDto)info).DisplaySettingInfo = (DisplaySettingInfoDto)displaySettingInfo;
        }

        internal static void SetDisplayConditionSettings(object info, object settings)
        {
            ((DisplaySettingsWithConditionInfoDto)info).Settings = (DisplaySettingsWithoutPositionDto)settings;
        }

        /// <summary>
        /// Passes the cast info and flag unchanged to
        /// DisplaySettingsWithConditionModelInfo.FetchAsChild and returns its result as object.
        /// </summary>
        internal static object FetchDisplayConditionAsChild(object info, bool flag)
        {
            return DisplaySettingsWithConditionModelInfo.FetchAsChild((DisplaySettingsWithConditionInfoDto)info, flag);
        }

        /// <summary>
        /// Any Exception subclass passes the cast; only its Message string is returned.
        /// </summary>
        internal static object GetExceptionMessage(object exception)
        {
            return ((Exception)exception).Message;
        }

        /// <summary>
        /// message must be a string. WPF MessageBox.Show with a single text argument shows a modal
        /// box with an OK button and blocks until the user closes it.
        /// </summary>
        internal static MessageBoxResult ShowMessageBox(object message)
        {
            return MessageBox.Show((string)message);
        }

        /// <summary>
        /// Creates a DisplaySettingInfo through CreateAsChild. This is the DisplaySettingInfo type
        /// used by the visibility setters below, not the DisplaySettingInfoDto used by
        /// SetDisplayConditionSettingInfo.
        /// </summary>
        internal static object CreateDisplaySettingInfo()
        {
            return DisplaySettingInfo.CreateAsChild();
        }

        internal static void SetDisplaySettingVisibilityType(object displaySetting, VisibilityType visibilityType)
        {
            ((DisplaySettingInfo)displaySetting).VisibilityType = visibilityType;
        }

        /// <summary>
        /// Creates a GraphicsVisibilityInfo through CreateAsChild. It is meant for
        /// SetDisplaySettingVisibilityInfo and for the flag, level and collection setters.
        /// </summary>
        internal static object CreateVisibilityInfo()
        {
            return GraphicsVisibilityInfo.CreateAsChild();
        }

        internal static void SetDisplaySettingVisibilityInfo(object displaySetting, object visibilityInfo)
        {
            ((DisplaySettingInfo)displaySetting).VisibilityInfo = (GraphicsVisibilityInfo)visibilityInfo;
        }

        /// <summary>
        /// Stores the level as given; no range check is made here.
        /// </summary>
        internal static void SetVisibilityMinEnableLevel(object visibilityInfo, int level)
        {
            ((GraphicsVisibilityInfo)visibilityInfo).MinEnableLevel = level;
        }

        internal static void SetVisibilitySelectedPermission(object visibilityInfo, int permission)
        {
            ((GraphicsVisibilityInfo)visibilityInfo).SelectedPermission = permission;
        }

        /// <summary>
        /// Returns the ConditionCollection of a GraphicsVisibilityInfo;
        /// SetVisibilityConditionCollection replaces it with a
        /// GraphicsVisibilityConditionCollection, such as one from
        /// CreateVisibilityConditionCollection.
        /// </summary>
        internal static object GetVisibilityConditionCollection(object visibilityInfo)
        {
            return ((GraphicsVisibilityInfo)visibilityInfo).ConditionCollection;
        }

        internal static object CreateVisibilityConditionCollection()
        {
            return GraphicsVisibilityConditionCollection.CreateAsChild();
        }

        internal static void SetVisibilityConditionCollection(object visibilityInfo, object collection)
        {
            ((GraphicsVisibilityInfo)visibilityInfo).ConditionCollection = (GraphicsVisibilityConditionCollection)collection;
        }

        /// <summary>
        /// Reads the enum-typed LogicRelation of a LogicConditionItemDto; GetLogicItemCondition
        /// reads its LogicCondition the same way.
        /// </summary>
        internal static RelationshipTypeDto GetLogicItemRelation(object item)
        {
            return ((LogicConditionItemDto)item).LogicRelation;
        }

        /// <summary>
        /// Bit and word address slots of a visibility condition are separate properties, both set
        /// with an AddressInfoDto.
        /// </summary>
        internal static void SetVisibilityBitAddressInfo(object condition, object addressInfo)
        {
            ((GraphicsVisibilityConditionInfoDto)condition).BitAddressInfo = (AddressInfoDto)addressInfo;
        }

        internal static void SetAddressInfoType(object addressInfo, AddressTypeDto addressType)
        {
            ((AddressInfoDto)addressInfo).AddressType = addressType;
        }

        internal static void SetVisibilityWordAddressInfo(object condition, object addressInfo)
        {
            ((GraphicsVisibilityConditionInfoDto)condition).WordAddressInfo = (AddressInfoDto)addressInfo;
        }

        internal static void SetVisibilityConditionValue(object condition, object value)
        {
            ((GraphicsVisibilityConditionInfoDto)condition).ConditionValue = (WordConditionInfoDto)value;
        }

        internal static LogicConditionTypeDto GetLogicItemCondition(object item)
        {
            return ((LogicConditionItemDto)item).LogicCondition;
        }

        /// <summary>
        /// ConditionModel takes the same AddressTypeDto enum that SetAddressInfoType writes into
        /// AddressInfoDto.AddressType.
        /// </summary>
        internal static void SetVisibilityConditionModel(object condition, AddressTypeDto model)
        {
            ((GraphicsVisibilityConditionInfoDto)condition).ConditionModel = model;
        }

        /// <summary>
        /// Returns the bit condition's Address as object; it can be cast back by the AddressDto
        /// getters further down.
        /// </summary>
        internal static object GetBitLogicAddress(object condition)
        {
            return ((BitLogicConditionDto)condition).Address;
        }

        internal static BitStatusTypeDto GetBitLogicStatus(object condition)
        {
            return ((BitLogicConditionDto)condition).BitStatus;
        }

        internal static void SetVisibilityIsConditionOn(object condition, bool isOn)
        {
            ((GraphicsVisibilityConditionInfoDto)condition).IsConditionOn = isOn;
        }

        internal static object GetWordLogicAddress(object wordLogic)
        {
            return ((WordLogicConditionDto)wordLogic).Address;
        }

        internal static object GetWordLogicCondition(object wordLogic)
        {
            return ((WordLogicConditionDto)wordLogic).WordCondition;
        }

        /// <summary>
        /// ComparatorA and ComparatorB are read from WordConditionDto and written to
        /// WordConditionInfoDto under the same enum type, ComparatorTypeDto.
        /// </summary>
        internal static ComparatorTypeDto GetWordConditionComparatorA(object wordCondition)
        {
            return ((WordConditionDto)wordCondition).ComparatorA;
        }

        internal static void SetWordConditionInfoComparatorA(object wordCondition, ComparatorTypeDto comparator)
        {
            ((WordConditionInfoDto)wordCondition).ComparatorA = comparator;
        }

        internal static ComparatorTypeDto GetWordConditionComparatorB(object wordCondition)
        {
            return ((WordConditionDto)wordCondition).ComparatorB;
        }

        internal static void SetWordConditionInfoComparatorB(object wordCondition, ComparatorTypeDto comparator)
        {
            ((WordConditionInfoDto)wordCondition).ComparatorB = comparator;
        }

        /// <summary>
        /// Relationship on WordConditionDto pairs with RelationshipAB on WordConditionInfoDto, set
        /// by SetWordConditionRelationshipAB.
        /// </summary>
        internal static RelationshipTypeDto GetWordConditionRelationship(object wordCondition)
        {
            return ((WordConditionDto)wordCondition).Relationship;
        }

        internal static void SetWordConditionRelationshipAB(object wordCondition, RelationshipTypeDto relationship)
        {
            ((WordConditionInfoDto)wordCondition).RelationshipAB = relationship;
        }

        /// <summary>
        /// VariableA and VariableB are handed to GetVariableType, GetVariableConstant and
        /// GetVariable, which cast them to VariableDto.
        /// </summary>
        internal static object GetWordConditionVariableA(object wordCondition)
        {
            return ((WordConditionDto)wordCondition).VariableA;
        }

        internal static VariableTypeDto GetVariableType(object variable)
        {
            return ((VariableDto)variable).VariableType;
        }

        /// <summary>
        /// Type, Constant and Variable are the three NumberInfoDto members set in this file;
        /// Constant takes a double and Variable an AddressInfoDto.
        /// </summary>
        internal static void SetNumberInfoType(object numberInfo, NumberTypeDto type)
        {
            ((NumberInfoDto)numberInfo).Type = type;
        }

        internal static object GetVariableConstant(object variable)
        {
            return ((VariableDto)variable).Constant;
        }

        internal static double ConvertToDouble(object value)
        {
            return Convert.ToDouble(value);
        }

        internal static void SetNumberInfoConstant(object numberInfo, double constant)
        {
            ((NumberInfoDto)numberInfo).Constant = constant;
        }

        internal static object GetVariable(object variable)
        {
            return ((VariableDto)variable).Variable;
        }

        internal static void SetNumberInfoVariable(object numberInfo, object addressInfo)
        {
            ((NumberInfoDto)numberInfo).Variable = (AddressInfoDto)addressInfo;
        }

        internal static object GetWordConditionVariableB(object wordCondition)
        {
            return ((WordConditionDto)wordCondition).VariableB;
        }

        /// <summary>
        /// Returns AddressDto.Version as an int without interpreting it.
        /// </summary>
        internal static int GetAddressVersion(object address)
        {
            return ((AddressDto)address).Version;
        }

        /// <summary>
        /// NewSubAddressIndexType and NewSubAddressIndex are set separately; the index is itself an
        /// AddressInfoDto.
        /// </summary>
        internal static void SetAddressInfoNewSubAddressIndexType(object addressInfo, NumberTypeDto type)
        {
            ((AddressInfoDto)addressInfo).NewSubAddressIndexType = type;
        }

        /// <summary>
        /// Gets a new AddressInfoDto from the static AddressInfoDto.GetWordAddress and returns it
        /// as object.
        /// </summary>
        internal static object CreateDefaultWordAddress()
        {
            return AddressInfoDto.GetWordAddress();
        }

        internal static void SetAddressInfoNewSubAddressIndex(object addressInfo, object index)
        {
            ((AddressInfoDto)addressInfo).NewSubAddressIndex = (AddressInfoDto)index;
        }

        internal static AddressTypeDto GetAddressType(object address)
        {
            return ((AddressDto)address).AddressType;
        }

        /// <summary>
        /// AddressDto.IsLabelAddress is read here. SetAddressInfoIsLabel writes
        /// AddressInfoDto.IsLabelAddress, and GetAddressInfoIsLabel reads it.
        /// </summary>
        internal static bool GetAddressIsLabel(object address)
        {
            return ((AddressDto)address).IsLabelAddress;
        }

        internal static void SetAddressInfoIsLabel(object addressInfo, bool isLabel)
        {
            ((AddressInfoDto)addressInfo).IsLabelAddress = isLabel;
        }

        /// <summary>
        /// Plain Guid inequality: two equal identifiers give false.
        /// </summary>
        internal static bool IsGuidNotEqual(Guid first, Guid second)
        {
            return first != second;
        }

        /// <summary>
        /// Guid.NewGuid returns a new random identifier on every call.
        /// </summary>
        internal static Guid CreateNewGuid()
        {
            return Guid.NewGuid();
        }

        internal static void SetAddressLabelId(object addressInfo, Guid labelId)
        {
            ((AddressInfoDto)addressInfo).AddressLabelId = labelId;
        }

        /// <summary>
        /// text must be a string. Guid.Parse throws ArgumentNullException on null and
        /// FormatException when the text is in none of the accepted Guid formats.
        /// </summary>
        internal static Guid ParseGuid(object text)
        {
            return Guid.Parse((string)text);
        }

        /// <summary>
        /// Raw is an AddressRawDto. The getters from here onward read its fields one at a time, so
        /// that each can be copied into an AddressInfoDto.
        /// </summary>
        internal static object GetAddressRaw(object address)
        {
            return ((AddressDto)address).Raw;
        }

        internal static void SetAddressRaw(object address, object raw)
        {
            ((AddressDto)address).Raw = (AddressRawDto)raw;
        }

        /// <summary>
        /// StationAddress on the raw part is an AddressDto; SetRawStationAddress accepts only that
        /// type.
        /// </summary>
        internal static object GetRawStationAddress(object raw)
        {
            return ((AddressRawDto)raw).StationAddress;
        }

        internal static void SetRawStationAddress(object raw, object stationAddress)
        {
            ((AddressRawDto)raw).StationAddress = (AddressDto)stationAddress;
        }

        internal static object GetRawNewSubAddressIndex(object raw)
        {
            return ((AddressRawDto)raw).NewSubAddressIndex;
        }

        /// <summary>
        /// Raw NewSubAddressIndexType is the same NumberTypeDto enum that
        /// SetAddressInfoNewSubAddressIndexType writes.
        /// </summary>
        internal static NumberTypeDto GetRawNewSubAddressIndexType(object raw)
        {
            return ((AddressRawDto)raw).NewSubAddressIndexType;
        }

        internal static void SetSpeed(object addressInfo, SpeedTypeDto speed)
        {
            ((AddressInfoDto)addressInfo).Speed = speed;
        }

        /// <summary>
        /// UseIndex is read from AddressDto; IndexAddress, read and written below, is another
        /// AddressDto on the same object.
        /// </summary>
        internal static bool GetUseIndex(object address)
        {
            return ((AddressDto)address).UseIndex;
        }

        internal static void SetUseAddressReference(object addressInfo, bool value)
        {
            ((AddressInfoDto)addressInfo).UseAddressReference = value;
        }

        internal static object GetVisibilityInfo(object displaySetting)
        {
            return ((DisplaySettingInfo)displaySetting).VisibilityInfo;
        }

        /// <summary>
        /// The user-level, user-permission and logic flags are independent booleans on
        /// GraphicsVisibilityInfo, each set by its own call.
        /// </summary>
        internal static void SetControlUserLevelFlag(object visibilityInfo, bool value)
        {
            ((GraphicsVisibilityInfo)visibilityInfo).IsControlUserLevel = value;
        }

        internal static void SetControlUserPermissionFlag(object visibilityInfo, bool value)
        {
            ((GraphicsVisibilityInfo)visibilityInfo).IsControlUserPermission = value;
        }

        internal static void SetControlLogicFlag(object visibilityInfo, bool value)
        {
            ((GraphicsVisibilityInfo)visibilityInfo).IsControlLogic = value;
        }

        /// <summary>
        /// These getters cast to EffectiveConditionData from the fully qualified Hmi namespace,
        /// which differs from the EffectiveConditionDto written by the SetEffective setters.
        /// </summary>
        internal static bool GetUserPermissionFlag(object condition)
        {
            return ((FenviDor.Hmi.Models.Components.Common.ConditionControl.EffectiveConditionData)condition).IsUserPermission;
        }

        internal static bool GetLogicControlFlag(object condition)
        {
            return ((FenviDor.Hmi.Models.Components.Common.ConditionControl.EffectiveConditionData)condition).IsLogicControl;
        }

        internal static object GetUserLevelCondition(object condition)
        {
            return ((FenviDor.Hmi.Models.Components.Common.ConditionControl.EffectiveConditionData)condition).UserLevelCondition;
        }

        internal static object GetUserPermissionCondition(object condition)
        {
            return ((FenviDor.Hmi.Models.Components.Common.ConditionControl.EffectiveConditionData)condition).UserPermissionCondition;
        }

        internal static object GetLogicControlCondition2(object condition)
        {
            return ((FenviDor.Hmi.Models.Components.Common.ConditionControl.EffectiveConditionData)condition).LogicControlCondition;
        }

        /// <summary>
        /// Returns LogicConditionItems of a LogicControlConditionData, such as the one returned by
        /// GetLogicControlCondition2.
        /// </summary>
        internal static object GetLogicConditionItems(object logicCondition)
        {
            return ((FenviDor.Hmi.Models.Components.Common.ConditionControl.LogicControlConditionData)logicCondition).LogicConditionItems;
        }

        /// <summary>
        /// IsUserLevel, IsUserPermission and IsLogicControl on EffectiveConditionDto are each
        /// written by a separate setter.
        /// </summary>
        internal static void SetEffectiveUserLevel(object effectiveCondition, bool value)
        {
            ((EffectiveConditionDto)effectiveCondition).IsUserLevel = value;
        }

        internal static void SetEffectiveUserPermission(object effectiveCondition, bool value)
        {
            ((EffectiveConditionDto)effectiveCondition).IsUserPermission = value;
        }

        internal static void SetEffectiveLogicControl(object effectiveCondition, bool value)
        {
            ((EffectiveConditionDto)effectiveCondition).IsLogicControl = value;
        }

        /// <summary>
        /// Reads Settings from DisplaySettingsWithConditionModelInfo, not from the
        /// DisplaySettingsWithConditionInfoDto that SetDisplayConditionSettings writes.
        /// </summary>
        internal static object GetDisplaySettingsWithConditionSettings(object info)
        {
            return ((DisplaySettingsWithConditionModelInfo)info).Settings;
        }

        /// <summary>
        /// The raw NewSubAddressIndex is an AddressDto, unlike AddressInfoDto.NewSubAddressIndex,
        /// which is an AddressInfoDto.
        /// </summary>
        internal static void SetRawNewSubAddressIndex(object raw, object index)
        {
            ((AddressRawDto)raw).NewSubAddressIndex = (AddressDto)index;
        }

        internal static object GetAddressIndexAddress(object address)
        {
            return ((AddressDto)address).IndexAddress;
        }

        internal static void SetAddressIndexAddress(object address, object indexAddress)
        {
            ((AddressDto)address).IndexAddress = (AddressDto)indexAddress;
        }

        internal static bool GetAddressInfoIsLabel(object addressInfo)
        {
            return ((AddressInfoDto)addressInfo).IsLabelAddress;
        }

        internal static void SetAddressInfoDeviceId(object addressInfo, Guid deviceId)
        {
            ((AddressInfoDto)addressInfo).DeviceId = deviceId;
        }

        internal static int GetRawStationNo(object raw)
        {
            return ((AddressRawDto)raw).StationNo;
        }

        /// <summary>
        /// Copies a station number into the StationNO member; the raw side exposes it as StationNo
        /// through GetRawStationNo.
        /// </summary>
        internal static void SetAddressInfoStationNo(object addressInfo, int stationNo)
        {
            ((AddressInfoDto)addressInfo).StationNO = stationNo;
        }

        internal static bool GetRawUseStationAddress(object raw)
        {
            return ((AddressRawDto)raw).UseStationAddress;
        }

        /// <summary>
        /// UseStationReference can be read back with GetAddressInfoUseStationReference; the raw
        /// side exposes UseStationAddress.
        /// </summary>
        internal static void SetAddressInfoUseStationReference(object addressInfo, bool useStationReference)
        {
            ((AddressInfoDto)addressInfo).UseStationReference = useStationReference;
        }

        internal static bool GetAddressInfoUseStationReference(object addressInfo)
        {
            return ((AddressInfoDto)addressInfo).UseStationReference;
        }

        internal static void SetAddressInfoStationAddress(object addressInfo, object stationAddress)
        {
            ((AddressInfoDto)addressInfo).StationAddress = (AddressInfoDto)stationAddress;
        }

        internal static bool GetRawUseWordRegisterAsBit(object raw)
        {
            return ((AddressRawDto)raw).UseWordRegisterAsBit;
        }

        internal static void SetAddressInfoUseByteReference(object addressInfo, bool useByteReference)
        {
            ((AddressInfoDto)addressInfo).UseByteReference = useByteReference;
        }

        internal static void SetAddressInfoRegisterId(object addressInfo, uint registerId)
        {
            ((AddressInfoDto)addressInfo).RegisterId = registerId;
        }

        /// <summary>
        /// Writes the given Guid into the member spelled FomulaId; the register type goes into
        /// FormulaRegisterType.
        /// </summary>
        internal static void SetAddressInfoFormulaId(object addressInfo, Guid formulaId)
        {
            ((AddressInfoDto)addressInfo).FomulaId = formulaId;
        }

        internal static void SetAddressInfoFormulaRegisterType(object addressInfo, FormulaRegisterTypeDto registerType)
        {
            ((AddressInfoDto)addressInfo).FormulaRegisterType = registerType;
        }

        /// <summary>
        /// SubAddressIndex, MainAddress and SubAddress are unsigned on both the raw and the info
        /// side, so they are copied without conversion.
        /// </summary>
        internal static uint GetRawSubAddressIndex(object raw)
        {
            return ((AddressRawDto)raw).SubAddressIndex;
        }

        internal static void SetAddressInfoSubAddressIndex(object addressInfo, uint subAddressIndex)
        {
            ((AddressInfoDto)addressInfo).SubAddressIndex = subAddressIndex;
        }

        internal static uint GetRawMainAddress(object raw)
        {
            return ((AddressRawDto)raw).MainAddress;
        }

        internal static void SetAddressInfoMainAddress(object addressInfo, uint mainAddress)
        {
            ((AddressInfoDto)addressInfo).MainAddress = mainAddress;
        }

        internal static uint GetRawSubAddress(object raw)
        {
            return ((AddressRawDto)raw).SubAddress;
        }

        internal static void SetAddressInfoSubAddress(object addressInfo, uint subAddress)
        {
            ((AddressInfoDto)addressInfo).SubAddress = subAddress;
        }

        /// <summary>
        /// TagName is returned as object; SetAddressInfoTagName casts it back to string before
        /// assigning.
        /// </summary>
        internal static object GetRawTagName(object raw)
        {
            return ((AddressRawDto)raw).TagName;
        }

        internal static void SetAddressInfoTagName(object addressInfo, object tagName)
        {
            ((AddressInfoDto)addressInfo).TagName = (string)tagName;
        }
    }
}

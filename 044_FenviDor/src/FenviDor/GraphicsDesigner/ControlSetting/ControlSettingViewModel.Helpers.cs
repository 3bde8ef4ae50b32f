using System;
using FenviDor.Components.Common;
using FenviDor.Components.Common.Condition;
using FenviDor.Components.Common.NotificationSettings;
using FenviDor.Components.Common.Sound;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Models.HMI;
using FenviDor.View;

namespace FenviDor.GraphicsDesigner.ControlSetting
{
    /// <summary>
    /// The helpers the halves call, like the helpers in ControlSettingViewModel.PropertyInfoDto.cs:
    /// each takes object and casts to the type its callers pass, and reads or writes the member its
    /// name says. The dialog's settings are a
    /// ControlSettingsPropertyInfo (this.Model) or its ControlSettingsPropertyInfoDto; the newer
    /// control settings of a numeric input are the ControlSettingsNew DTOs.
    /// </summary>
    public partial class ControlSettingViewModel : DialogScreenBase<ControlSettingsPropertyInfo>
    {
        #region ControlSettingsPropertyInfo (the dialog's model)

        internal static bool GetIsShowDirtyMark(object propertyInfo) => ((ControlSettingsPropertyInfo)propertyInfo).IsShowDirtyMark;
        internal static bool GetIsHideWhenNotMatch(object propertyInfo) => ((ControlSettingsPropertyInfo)propertyInfo).IsHideWhenNotMatch;
        internal static bool GetIsDisableWhenNotMatch(object propertyInfo) => ((ControlSettingsPropertyInfo)propertyInfo).IsDisableWhenNotMatch;
        internal static bool GetIsLostFocusForever(object propertyInfo) => ((ControlSettingsPropertyInfo)propertyInfo).IsLostFocusForever;
        internal static bool GetIsLostFocusWhenNotMatch(object propertyInfo) => ((ControlSettingsPropertyInfo)propertyInfo).IsLostFocusWhenNotMatch;
        internal static bool GetIsAutoPopupPasswordWindow(object propertyInfo) => ((ControlSettingsPropertyInfo)propertyInfo).IsAutoPopupPasswordWindow;
        internal static uint GetMinPressTime2(object propertyInfo) => ((ControlSettingsPropertyInfo)propertyInfo).MinPressTime;
        internal static bool GetIsConfirmBeforeOperation(object propertyInfo) => ((ControlSettingsPropertyInfo)propertyInfo).IsConfirmBeforeOperation;
        internal static uint GetWaitingTime(object propertyInfo) => ((ControlSettingsPropertyInfo)propertyInfo).WaitingTime;
        internal static bool GetIsRecordOperation(object propertyInfo) => ((ControlSettingsPropertyInfo)propertyInfo).IsRecordOperation;
        internal static object GetOperationMsg(object propertyInfo) => ((ControlSettingsPropertyInfo)propertyInfo).OperationMsg;
        internal static uint GetMinInterval(object propertyInfo) => ((ControlSettingsPropertyInfo)propertyInfo).MinInterval;
        internal static BitNotifyActionType GetBitNotifyActionBefore2(object propertyInfo) => ((ControlSettingsPropertyInfo)propertyInfo).BitNotifyActionBefore;
        internal static BitNotifyActionType GetBitNotifyActionAfter2(object propertyInfo) => ((ControlSettingsPropertyInfo)propertyInfo).BitNotifyActionAfter;
        internal static double GetWriteValueBefore2(object propertyInfo) => ((ControlSettingsPropertyInfo)propertyInfo).WriteValueBefore;
        internal static double GetWriteValueAfter2(object propertyInfo) => ((ControlSettingsPropertyInfo)propertyInfo).WriteValueAfter;
        internal static bool GetIsUseKeyboard(object propertyInfo) => ((ControlSettingsPropertyInfo)propertyInfo).IsUseKeyboard;
        internal static int GetKeyId2(object propertyInfo) => ((ControlSettingsPropertyInfo)propertyInfo).KeyId;
        internal static bool GetIsFocusLoop(object propertyInfo) => ((ControlSettingsPropertyInfo)propertyInfo).IsFocuseLoop;
        internal static int GetLoopValue(object propertyInfo) => ((ControlSettingsPropertyInfo)propertyInfo).LoopValue;
        internal static double GetPulseWidthBefore2(object propertyInfo) => ((ControlSettingsPropertyInfo)propertyInfo).PulseWidthBefore;
        internal static double GetPulseWidthAfter2(object propertyInfo) => ((ControlSettingsPropertyInfo)propertyInfo).PulseWidthAfter;
        internal static bool GetPropertyInfoNormalDisplay(object propertyInfo) => ((ControlSettingsPropertyInfo)propertyInfo).IsNormalDisplay;

        internal static ControlSettingsEnableTypeDto ToEnableTypeDto(ControlSettingsEnableType enableType) => enableType.ToDto();
        internal static BitNotifyActionTypeDto ToBitNotifyActionDto(BitNotifyActionType action) => action.ToDto();

        /// <summary>Sets the type of a model address (an AddressInfo).</summary>
        internal static void SetAddressInfoType(object addressInfo, AddressType addressType) => ((AddressInfo)addressInfo).AddressType = addressType;
        internal static object SaveAddressInfo(object addressInfo, object addressInfoDto) => ((AddressInfo)addressInfo).Save((AddressInfoDto)addressInfoDto);
        internal static void SaveTitleSetting(object titleSetting, object titleSettingDto) => ((TitleSettingInfo)titleSetting).Save((TitleSettingInfoDto)titleSettingDto);
        internal static void SaveVisibilityInfo(object visibilityInfo, object visibilityInfoDto) => ((FenviDor.Components.GraphicsVisibilityInfo)visibilityInfo).Save((GraphicsVisibilityInfoDto)visibilityInfoDto);

        #endregion

        #region ControlSettingsPropertyInfoDto

        internal static void SetAudioToPlay(object dto, Guid audio) => ((ControlSettingsPropertyInfoDto)dto).AudioToPlay = audio;
        internal static void SetEnableType(object dto, ControlSettingsEnableTypeDto enableType) => ((ControlSettingsPropertyInfoDto)dto).EnableType = enableType;
        internal static void SetIsShowDirtyMark(object dto, bool value) => ((ControlSettingsPropertyInfoDto)dto).IsShowDirtyMark = value;
        internal static void SetIsHideWhenNotMatch(object dto, bool value) => ((ControlSettingsPropertyInfoDto)dto).IsHideWhenNotMatch = value;
        internal static void SetIsDisableWhenNotMatch(object dto, bool value) => ((ControlSettingsPropertyInfoDto)dto).IsDisableWhenNotMatch = value;
        internal static void SetIsLostFocusForever(object dto, bool value) => ((ControlSettingsPropertyInfoDto)dto).IsLostFocusForever = value;
        internal static void SetIsLostFocusWhenNotMatch(object dto, bool value) => ((ControlSettingsPropertyInfoDto)dto).IsLostFocusWhenNotMatch = value;
        internal static object GetVisibilityInfo(object dto) => ((ControlSettingsPropertyInfoDto)dto).VisibilityInfo;
        internal static void SetVisibilityInfo(object dto, object visibilityInfo) => ((ControlSettingsPropertyInfoDto)dto).VisibilityInfo = (GraphicsVisibilityInfoDto)visibilityInfo;
        internal static void SetIsAutoPopupPasswordWindow(object dto, bool value) => ((ControlSettingsPropertyInfoDto)dto).IsAutoPopupPasswordWindow = value;
        internal static void SetMinPressTime2(object dto, uint value) => ((ControlSettingsPropertyInfoDto)dto).MinPressTime = value;
        internal static void SetIsConfirmBeforeOperation(object dto, bool value) => ((ControlSettingsPropertyInfoDto)dto).IsConfirmBeforeOperation = value;
        internal static void SetWaitingTime(object dto, uint value) => ((ControlSettingsPropertyInfoDto)dto).WaitingTime = value;
        internal static void SetIsRecordOperation(object dto, bool value) => ((ControlSettingsPropertyInfoDto)dto).IsRecordOperation = value;
        internal static object GetOperationMsgDto(object dto) => ((ControlSettingsPropertyInfoDto)dto).OperationMsg;
        internal static void SetOperationMsg(object dto, object message) => ((ControlSettingsPropertyInfoDto)dto).OperationMsg = (TitleSettingInfoDto)message;
        internal static void SetMinInterval2(object dto, uint value) => ((ControlSettingsPropertyInfoDto)dto).MinInterval = value;
        internal static void SetTriggerMacroBefore(object dto, Guid macro) => ((ControlSettingsPropertyInfoDto)dto).TriggerMacroBefore = macro;
        internal static void SetTriggerMacroAfter(object dto, Guid macro) => ((ControlSettingsPropertyInfoDto)dto).TriggerMacroAfter = macro;
        internal static void SetIsTriggerMacroBefore(object dto, bool value) => ((ControlSettingsPropertyInfoDto)dto).IsTriggerMacroBefore = value;
        internal static void SetIsTriggerMacroAfter(object dto, bool value) => ((ControlSettingsPropertyInfoDto)dto).IsTriggerMacroAfter = value;
        internal static void SetIsNoticeBitAddressBefore(object dto, bool value) => ((ControlSettingsPropertyInfoDto)dto).IsNoticeBitAddressBefore = value;
        internal static void SetIsNoticeBitAddressAfter(object dto, bool value) => ((ControlSettingsPropertyInfoDto)dto).IsNoticeBitAddressAfter = value;
        internal static void SetIsNoticeWordAddressBefore(object dto, bool value) => ((ControlSettingsPropertyInfoDto)dto).IsNoticeWordAddressBefore = value;
        internal static void SetIsNoticeWordAddressAfter(object dto, bool value) => ((ControlSettingsPropertyInfoDto)dto).IsNoticeWordAddressAfter = value;
        internal static object GetBeforeBitAddress2(object dto) => ((ControlSettingsPropertyInfoDto)dto).BeforeBitAddress;
        internal static void SetBeforeBitAddress(object dto, object address) => ((ControlSettingsPropertyInfoDto)dto).BeforeBitAddress = (AddressInfoDto)address;
        internal static object GetBeforeWordAddress2(object dto) => ((ControlSettingsPropertyInfoDto)dto).BeforeWordAddress;
        internal static void SetBeforeWordAddress(object dto, object address) => ((ControlSettingsPropertyInfoDto)dto).BeforeWordAddress = (AddressInfoDto)address;
        internal static object GetAfterBitAddress(object dto) => ((ControlSettingsPropertyInfoDto)dto).AfterBitAddress;
        internal static void SetAfterBitAddress(object dto, object address) => ((ControlSettingsPropertyInfoDto)dto).AfterBitAddress = (AddressInfoDto)address;
        internal static object GetAfterWordAddress2(object dto) => ((ControlSettingsPropertyInfoDto)dto).AfterWordAddress;
        internal static void SetAfterWordAddress(object dto, object address) => ((ControlSettingsPropertyInfoDto)dto).AfterWordAddress = (AddressInfoDto)address;
        internal static void SetBitNotifyActionBefore(object dto, BitNotifyActionTypeDto action) => ((ControlSettingsPropertyInfoDto)dto).BitNotifyActionBefore = action;
        internal static void SetBitNotifyActionAfter(object dto, BitNotifyActionTypeDto action) => ((ControlSettingsPropertyInfoDto)dto).BitNotifyActionAfter = action;
        internal static void SetWriteValueBefore(object dto, double value) => ((ControlSettingsPropertyInfoDto)dto).WriteValueBefore = value;
        internal static void SetWriteValueAfter(object dto, double value) => ((ControlSettingsPropertyInfoDto)dto).WriteValueAfter = value;
        internal static void SetIsUseKeyboard(object dto, bool value) => ((ControlSettingsPropertyInfoDto)dto).IsUseKeyboard = value;
        internal static void SetKeyId2(object dto, int keyId) => ((ControlSettingsPropertyInfoDto)dto).KeyId = keyId;
        internal static void SetIsFocusLoop(object dto, bool value) => ((ControlSettingsPropertyInfoDto)dto).IsFocuseLoop = value;
        internal static void SetLoopValue(object dto, int value) => ((ControlSettingsPropertyInfoDto)dto).LoopValue = value;
        internal static void SetPulseWidthBefore(object dto, double value) => ((ControlSettingsPropertyInfoDto)dto).PulseWidthBefore = value;
        internal static void SetPulseWidthAfter(object dto, double value) => ((ControlSettingsPropertyInfoDto)dto).PulseWidthAfter = value;
        internal static void SetVersion(object dto, int version) => ((ControlSettingsPropertyInfoDto)dto).Version = version;
        internal static void SetNormalDisplay(object dto, bool value) => ((ControlSettingsPropertyInfoDto)dto).IsNormalDisplay = value;

        internal static bool GetNormalDisplay(object dto) => ((ControlSettingsPropertyInfoDto)dto).IsNormalDisplay;
        internal static bool GetHideWhenNotMatch(object dto) => ((ControlSettingsPropertyInfoDto)dto).IsHideWhenNotMatch;
        internal static bool GetShowDirtyMark(object dto) => ((ControlSettingsPropertyInfoDto)dto).IsShowDirtyMark;
        internal static bool GetDisableWhenNotMatch(object dto) => ((ControlSettingsPropertyInfoDto)dto).IsDisableWhenNotMatch;
        internal static bool GetAutoPopupPasswordWindow(object dto) => ((ControlSettingsPropertyInfoDto)dto).IsAutoPopupPasswordWindow;
        internal static uint GetMinPressTime(object dto) => ((ControlSettingsPropertyInfoDto)dto).MinPressTime;
        internal static bool GetConfirmBeforeOperation(object dto) => ((ControlSettingsPropertyInfoDto)dto).IsConfirmBeforeOperation;
        internal static uint GetWaitingTime2(object dto) => ((ControlSettingsPropertyInfoDto)dto).WaitingTime;
        internal static bool GetRecordOperation(object dto) => ((ControlSettingsPropertyInfoDto)dto).IsRecordOperation;
        internal static uint GetMinInterval2(object dto) => ((ControlSettingsPropertyInfoDto)dto).MinInterval;
        internal static bool GetNoticeBitAddressBefore2(object dto) => ((ControlSettingsPropertyInfoDto)dto).IsNoticeBitAddressBefore;
        internal static bool GetNoticeBitAddressAfter2(object dto) => ((ControlSettingsPropertyInfoDto)dto).IsNoticeBitAddressAfter;
        internal static bool GetNoticeWordAddressBefore(object dto) => ((ControlSettingsPropertyInfoDto)dto).IsNoticeWordAddressBefore;
        internal static bool GetNoticeWordAddressAfter(object dto) => ((ControlSettingsPropertyInfoDto)dto).IsNoticeWordAddressAfter;
        internal static BitNotifyActionTypeDto GetBitNotifyActionBefore(object dto) => ((ControlSettingsPropertyInfoDto)dto).BitNotifyActionBefore;
        internal static BitNotifyActionTypeDto GetBitNotifyActionAfter(object dto) => ((ControlSettingsPropertyInfoDto)dto).BitNotifyActionAfter;
        internal static double GetPulseWidthBefore(object dto) => ((ControlSettingsPropertyInfoDto)dto).PulseWidthBefore;
        internal static double GetPulseWidthAfter(object dto) => ((ControlSettingsPropertyInfoDto)dto).PulseWidthAfter;
        internal static double GetWriteValueBefore(object dto) => ((ControlSettingsPropertyInfoDto)dto).WriteValueBefore;
        internal static double GetWriteValueAfter(object dto) => ((ControlSettingsPropertyInfoDto)dto).WriteValueAfter;
        internal static bool GetTriggerMacroBeforeEnabled(object dto) => ((ControlSettingsPropertyInfoDto)dto).IsTriggerMacroBefore;
        internal static bool GetTriggerMacroAfterEnabled(object dto) => ((ControlSettingsPropertyInfoDto)dto).IsTriggerMacroAfter;
        internal static Guid GetTriggerMacroBeforeId(object dto) => ((ControlSettingsPropertyInfoDto)dto).TriggerMacroBefore;
        internal static Guid GetTriggerMacroAfterId(object dto) => ((ControlSettingsPropertyInfoDto)dto).TriggerMacroAfter;
        internal static bool GetUseKeyboard(object dto) => ((ControlSettingsPropertyInfoDto)dto).IsUseKeyboard;
        internal static int GetKeyId(object dto) => ((ControlSettingsPropertyInfoDto)dto).KeyId;
        internal static bool GetLostFocusForever(object dto) => ((ControlSettingsPropertyInfoDto)dto).IsLostFocusForever;
        internal static bool GetLostFocusWhenNotMatch(object dto) => ((ControlSettingsPropertyInfoDto)dto).IsLostFocusWhenNotMatch;

        #endregion

        #region Visibility info and its conditions (DTOs)

        internal static bool GetIsControlUserLevel(object visibilityInfo) => ((GraphicsVisibilityInfoDto)visibilityInfo).IsControlUserLevel;
        internal static bool GetIsControlUserPermission(object visibilityInfo) => ((GraphicsVisibilityInfoDto)visibilityInfo).IsControlUserPermission;
        internal static bool GetIsControlLogic(object visibilityInfo) => ((GraphicsVisibilityInfoDto)visibilityInfo).IsControlLogic;
        internal static int GetMinEnableLevel(object visibilityInfo) => ((GraphicsVisibilityInfoDto)visibilityInfo).MinEnableLevel;
        internal static int GetSelectedPermission2(object visibilityInfo) => ((GraphicsVisibilityInfoDto)visibilityInfo).SelectedPermission;

        internal static AddressTypeDto GetConditionModel(object condition) => ((GraphicsVisibilityConditionInfoDto)condition).ConditionModel;
        internal static object GetBitAddressInfo(object condition) => ((GraphicsVisibilityConditionInfoDto)condition).BitAddressInfo;
        internal static void SetBitAddressInfo(object condition, object address) => ((GraphicsVisibilityConditionInfoDto)condition).BitAddressInfo = (AddressInfoDto)address;
        internal static object GetWordAddressInfo(object condition) => ((GraphicsVisibilityConditionInfoDto)condition).WordAddressInfo;
        internal static void SetWordAddressInfo(object condition, object address) => ((GraphicsVisibilityConditionInfoDto)condition).WordAddressInfo = (AddressInfoDto)address;
        internal static bool GetIsConditionOn(object condition) => ((GraphicsVisibilityConditionInfoDto)condition).IsConditionOn;
        internal static object GetConditionValue(object condition) => ((GraphicsVisibilityConditionInfoDto)condition).ConditionValue;
        internal static void SetConditionValue(object condition, object value) => ((GraphicsVisibilityConditionInfoDto)condition).ConditionValue = (WordConditionInfoDto)value;

        /// <summary>An address of the property panel (AddressInfoDto) as the newer address DTO.</summary>
        internal static object ConvertToNewAddress(object addressInfo) => ((AddressInfoDto)addressInfo).ToNewAddress();
        internal static object ConvertToWordConditionDto(object wordCondition) => ((WordConditionInfoDto)wordCondition).ToWordConditionDto();

        #endregion

        #region Newer control settings (ControlSettingsNew DTOs)

        internal static object GetConditionControl(object enableSettings) => ((EnableControlSettingsDto)enableSettings).ConditionControl;
        internal static void SetConditionControl(object enableSettings, object conditionControl) => ((EnableControlSettingsDto)enableSettings).ConditionControl = (ConditionControlDto)conditionControl;
        internal static void SetInvalidOperationType(object enableSettings, InvalidOperationTypeDto type) => ((EnableControlSettingsDto)enableSettings).InvalidOperationType = type;
        internal static void SetAutoPopupWindow(object enableSettings, bool value) => ((EnableControlSettingsDto)enableSettings).AutoPopupWindow = value;

        internal static void SetEffectiveType(object conditionControl, EffectiveTypeDto type) => ((ConditionControlDto)conditionControl).EffectiveType = type;
        internal static object GetEffectiveCondition(object conditionControl) => ((ConditionControlDto)conditionControl).EffectiveCondition;
        internal static void SetEffectiveCondition(object conditionControl, object condition) => ((ConditionControlDto)conditionControl).EffectiveCondition = (EffectiveConditionDto)condition;

        internal static void SetIsUserLevel(object condition, bool value) => ((EffectiveConditionDto)condition).IsUserLevel = value;
        internal static object GetUserLevelCondition(object condition) => ((EffectiveConditionDto)condition).UserLevelCondition;
        internal static void SetUserLevelCondition(object condition, object userLevel) => ((EffectiveConditionDto)condition).UserLevelCondition = (UserLevelConditionDto)userLevel;
        internal static void SetIsUserPermission(object condition, bool value) => ((EffectiveConditionDto)condition).IsUserPermission = value;
        internal static object GetUserPermissionCondition(object condition) => ((EffectiveConditionDto)condition).UserPermissionCondition;
        internal static void SetUserPermissionCondition(object condition, object permission) => ((EffectiveConditionDto)condition).UserPermissionCondition = (UserPermissionConditionDto)permission;
        internal static void SetIsLogicControl(object condition, bool value) => ((EffectiveConditionDto)condition).IsLogicControl = value;
        internal static object GetLogicControlCondition(object condition) => ((EffectiveConditionDto)condition).LogicControlCondition;
        internal static void SetLogicControlCondition(object condition, object logic) => ((EffectiveConditionDto)condition).LogicControlCondition = (LogicControlConditionDto)logic;

        internal static void SetLogicRelation(object item, RelationshipTypeDto relation) => ((LogicConditionItemDto)item).LogicRelation = relation;
        internal static void SetLogicCondition(object item, LogicConditionTypeDto type) => ((LogicConditionItemDto)item).LogicCondition = type;
        internal static object GetBitLogic(object item) => ((LogicConditionItemDto)item).BitLogic;
        internal static void SetBitLogic(object item, object bitLogic) => ((LogicConditionItemDto)item).BitLogic = (BitLogicConditionDto)bitLogic;
        internal static object GetWordLogic(object item) => ((LogicConditionItemDto)item).WordLogic;
        internal static void SetWordLogic(object item, object wordLogic) => ((LogicConditionItemDto)item).WordLogic = (WordLogicConditionDto)wordLogic;
        internal static void SetBitLogicAddress(object bitLogic, object address) => ((BitLogicConditionDto)bitLogic).Address = (AddressDto)address;
        internal static void SetBitStatus(object bitLogic, BitStatusTypeDto status) => ((BitLogicConditionDto)bitLogic).BitStatus = status;
        internal static void SetWordLogicAddress(object wordLogic, object address) => ((WordLogicConditionDto)wordLogic).Address = (AddressDto)address;
        internal static void SetWordCondition(object wordLogic, object condition) => ((WordLogicConditionDto)wordLogic).WordCondition = (WordConditionDto)condition;

        internal static void SetMinPressTime(object safety, uint value) => ((SafetySettingsDto)safety).MinPressTime = value;
        internal static void SetConfirmBeforeOperation(object safety, bool value) => ((SafetySettingsDto)safety).IsConfirmBeforeOperation = value;
        internal static void SetWaitingTime2(object safety, uint value) => ((SafetySettingsDto)safety).WaitingTime = value;
        internal static void SetRecordOperation(object safety, bool value) => ((SafetySettingsDto)safety).IsRecordOperation = value;
        internal static void SetMinInterval(object safety, uint value) => ((SafetySettingsDto)safety).MinInterval = value;

        internal static void SetTriggerBit(object notification, bool value) => ((NotificationSettingsDto)notification).IsTriggerBit = value;
        internal static object GetBitNotification(object notification) => ((NotificationSettingsDto)notification).BitNotification;
        internal static void SetBitNotification(object notification, object bitNotification) => ((NotificationSettingsDto)notification).BitNotification = (BitNotificationDto)bitNotification;
        internal static void SetTriggerWord(object notification, bool value) => ((NotificationSettingsDto)notification).IsTriggerWord = value;
        internal static object GetWordNotification(object notification) => ((NotificationSettingsDto)notification).WordNotification;
        internal static void SetWordNotification(object notification, object wordNotification) => ((NotificationSettingsDto)notification).WordNotification = (WordNotificationDto)wordNotification;
        internal static void SetTriggerMacro(object notification, bool value) => ((NotificationSettingsDto)notification).IsTriggerMacro = value;
        internal static void SetBitNotificationAddress(object bitNotification, object address) => ((BitNotificationDto)bitNotification).Address = (AddressDto)address;
        internal static void SetBitNotifyAction(object bitNotification, BitNotifyActionTypeDto action) => ((BitNotificationDto)bitNotification).NotifyAction = action;
        internal static void SetPulseInterval(object bitNotification, int interval) => ((BitNotificationDto)bitNotification).PulseInterval = interval;
        internal static object GetWordNotificationAddress(object wordNotification) => ((WordNotificationDto)wordNotification).Address;
        internal static void SetWordNotificationAddress(object wordNotification, object address) => ((WordNotificationDto)wordNotification).Address = (AddressDto)address;
        internal static void SetWordValue(object wordNotification, double value) => ((WordNotificationDto)wordNotification).WordValue = value;
        /// <summary>Sets the type of a newer address DTO (an AddressDto).</summary>
        internal static void SetAddressType(object address, AddressTypeDto type) => ((AddressDto)address).AddressType = type;

        internal static void SetEnableControlSettings(object settings, object enable) => ((ControlSettingsDto)settings).EnableControlSettings = (EnableControlSettingsDto)enable;
        internal static void SetSoundSettings(object settings, object sound) => ((ControlSettingsDto)settings).SoundSettings = (SoundSettingsDto)sound;
        internal static void SetSafetySettings(object settings, object safety) => ((ControlSettingsDto)settings).SafetySettings = (SafetySettingsDto)safety;
        internal static void SetWrittenBeforeAction(object settings, object notification) => ((ControlSettingsDto)settings).WrittenBeforeAction = (NotificationSettingsDto)notification;
        internal static void SetWrittenAfterAction(object settings, object notification) => ((ControlSettingsDto)settings).WrittenAfterAction = (NotificationSettingsDto)notification;
        internal static void SetUseKeyboard(object settings, bool value) => ((ControlSettingsDto)settings).UseKeyboard = value;
        internal static void SetKeyId(object settings, int keyId) => ((ControlSettingsDto)settings).KeyId = keyId;
        internal static void SetFocusAlwaysInvalid(object settings, bool value) => ((ControlSettingsDto)settings).IsFocuseAlawysInvalid = value;
        internal static void SetFocusConditionInvalid(object settings, bool value) => ((ControlSettingsDto)settings).IsFocuseConditionInvalid = value;

        #endregion

        #region Addresses: the stored AddressDto/AddressRawDto read into the panel's AddressInfoDto

        internal static int GetAddressVersion(object address) => ((AddressDto)address).Version;
        internal static AddressTypeDto GetAddressDtoType(object address) => ((AddressDto)address).AddressType;
        internal static bool GetIsLabelAddress(object address) => ((AddressDto)address).IsLabelAddress;
        internal static object GetRawAddress(object address) => ((AddressDto)address).Raw;
        internal static bool GetUseIndex(object address) => ((AddressDto)address).UseIndex;
        internal static object GetIndexAddress(object address) => ((AddressDto)address).IndexAddress;
        internal static bool GetUseOffset(object address) => ((AddressDto)address).UseOffset;
        internal static int GetOffset(object address) => ((AddressDto)address).Offset;
        internal static int GetOccupiedWord(object address) => ((AddressDto)address).OccupiedWord;

        internal static int GetStationNo(object raw) => ((AddressRawDto)raw).StationNo;
        internal static bool GetUseStationAddress(object raw) => ((AddressRawDto)raw).UseStationAddress;
        internal static object GetStationAddress(object raw) => ((AddressRawDto)raw).StationAddress;
        internal static bool GetUseWordRegisterAsBit(object raw) => ((AddressRawDto)raw).UseWordRegisterAsBit;
        internal static uint GetSubAddressIndex(object raw) => ((AddressRawDto)raw).SubAddressIndex;
        internal static uint GetMainAddress(object raw) => ((AddressRawDto)raw).MainAddress;
        internal static uint GetSubAddress(object raw) => ((AddressRawDto)raw).SubAddress;
        internal static string GetTagName(object raw) => ((AddressRawDto)raw).TagName;
        internal static NumberTypeDto GetNewSubAddressIndexType(object raw) => ((AddressRawDto)raw).NewSubAddressIndexType;
        internal static object GetNewSubAddressIndex(object raw) => ((AddressRawDto)raw).NewSubAddressIndex;

        /// <summary>A word address with nothing else set, the default sub-index of an old-format address.</summary>
        internal static object CreateWordAddress() => new AddressInfoDto { AddressType = AddressTypeDto.Word };
        /// <summary>The empty id (new Guid()) that a missing label, device or formula id becomes.</summary>
        internal static Guid CreateAddressLabelId() => new Guid();
        internal static Guid ParseGuid(string text) => Guid.Parse(text);

        internal static void SetNewSubAddressIndexType(object info, NumberTypeDto type) => ((AddressInfoDto)info).NewSubAddressIndexType = type;
        internal static void SetNewSubAddressIndex(object info, object address) => ((AddressInfoDto)info).NewSubAddressIndex = (AddressInfoDto)address;
        internal static void SetAddressInfoDtoType(object info, AddressTypeDto type) => ((AddressInfoDto)info).AddressType = type;
        internal static AddressTypeDto GetAddressType(object info) => ((AddressInfoDto)info).AddressType;
        internal static void SetIsLabelAddress(object info, bool value) => ((AddressInfoDto)info).IsLabelAddress = value;
        internal static bool GetIsLabelAddress2(object info) => ((AddressInfoDto)info).IsLabelAddress;
        internal static void SetAddressLabelId(object info, Guid id) => ((AddressInfoDto)info).AddressLabelId = id;
        internal static void SetDeviceId(object info, Guid id) => ((AddressInfoDto)info).DeviceId = id;
        internal static void SetStationNo(object info, int stationNo) => ((AddressInfoDto)info).StationNO = stationNo;
        internal static void SetUseStationReference(object info, bool value) => ((AddressInfoDto)info).UseStationReference = value;
        internal static bool GetUseStationReference(object info) => ((AddressInfoDto)info).UseStationReference;
        internal static void SetStationAddress(object info, object address) => ((AddressInfoDto)info).StationAddress = (AddressInfoDto)address;
        internal static void SetUseByteReference(object info, bool value) => ((AddressInfoDto)info).UseByteReference = value;
        internal static void SetRegisterId(object info, uint registerId) => ((AddressInfoDto)info).RegisterId = registerId;
        internal static void SetFormulaId(object info, Guid id) => ((AddressInfoDto)info).FomulaId = id;
        internal static void SetFormulaRegisterType(object info, FormulaRegisterTypeDto type) => ((AddressInfoDto)info).FormulaRegisterType = type;
        internal static void SetSubAddressIndex(object info, uint value) => ((AddressInfoDto)info).SubAddressIndex = value;
        internal static void SetMainAddress(object info, uint value) => ((AddressInfoDto)info).MainAddress = value;
        internal static void SetSubAddress(object info, uint value) => ((AddressInfoDto)info).SubAddress = value;
        internal static void SetTagName(object info, string tagName) => ((AddressInfoDto)info).TagName = tagName;
        internal static void SetSpeed(object info, SpeedTypeDto speed) => ((AddressInfoDto)info).Speed = speed;
        internal static void SetUseAddressReference(object info, bool value) => ((AddressInfoDto)info).UseAddressReference = value;
        internal static bool GetUseAddressReference(object info) => ((AddressInfoDto)info).UseAddressReference;
        internal static void SetUseAddressReferenceIsVisible(object info, bool value) => ((AddressInfoDto)info).UseAddressReferenceIsVisible = value;
        internal static void SetAddressLabelIsVisible(object info, bool value) => ((AddressInfoDto)info).AddressLabelIsVisible = value;
        internal static void SetIndexAddress(object info, object address) => ((AddressInfoDto)info).AddressReference = (AddressInfoDto)address;
        internal static void SetDataType(object info, DataTypeDto dataType) => ((AddressInfoDto)info).DataType = dataType;
        internal static void SetUseOffset(object info, bool value) => ((AddressInfoDto)info).UseOffset = value;
        internal static void SetOffset(object info, int offset) => ((AddressInfoDto)info).Offset = offset;
        internal static void SetBitCount(object info, int count) => ((AddressInfoDto)info).BitCount = count;
        internal static void SetWordCount(object info, int count) => ((AddressInfoDto)info).WordCount = count;
        internal static void SetVersion2(object info, int version) => ((AddressInfoDto)info).Version = version;

        #endregion

        #region Word conditions and numbers

        internal static ComparatorTypeDto GetComparatorA(object condition) => ((WordConditionDto)condition).ComparatorA;
        internal static ComparatorTypeDto GetComparatorB(object condition) => ((WordConditionDto)condition).ComparatorB;
        internal static RelationshipTypeDto GetRelationship(object condition) => ((WordConditionDto)condition).Relationship;
        internal static object GetVariableA(object condition) => ((WordConditionDto)condition).VariableA;
        internal static object GetVariableB(object condition) => ((WordConditionDto)condition).VariableB;
        internal static void SetComparatorA(object info, ComparatorTypeDto comparator) => ((WordConditionInfoDto)info).ComparatorA = comparator;
        internal static void SetComparatorB(object info, ComparatorTypeDto comparator) => ((WordConditionInfoDto)info).ComparatorB = comparator;
        internal static void SetRelationshipAB(object info, RelationshipTypeDto relationship) => ((WordConditionInfoDto)info).RelationshipAB = relationship;
        internal static void SetAValue(object info, object value) => ((WordConditionInfoDto)info).AValue = (NumberInfoDto)value;
        internal static void SetBValue(object info, object value) => ((WordConditionInfoDto)info).BValue = (NumberInfoDto)value;

        internal static VariableTypeDto GetVariableType(object variable) => ((VariableDto)variable).VariableType;
        internal static object GetConstant(object variable) => ((VariableDto)variable).Constant;
        internal static object GetVariable(object variable) => ((VariableDto)variable).Variable;
        internal static void SetNumberType(object info, NumberTypeDto type) => ((NumberInfoDto)info).Type = type;
        internal static void SetConstant(object info, double value) => ((NumberInfoDto)info).Constant = value;
        internal static void SetVariable(object info, object address) => ((NumberInfoDto)info).Variable = (AddressInfoDto)address;

        internal static double ConvertToDouble(object value) => Convert.ToDouble(value);
        internal static int ToInt32Value(double value) => Convert.ToInt32(value);
        internal static Type GetObjectType(object value) => value?.GetType();
        internal static object ConcatStrings(string a, string b, string c, string d) => string.Concat(a, b, c, d);

        #endregion
    }
}

/*
 * Converts a ControlSettingsPropertyInfo into a ControlSettingsPropertyInfoDto, and supplies many
 * small static helpers that take and return object. The conversion copies some flags directly and
 * others through Get/Set helper pairs of this partial class. Nested values (visibility info,
 * operation message and four addresses) are copied only when the source holds one, and a DTO child
 * is created first if it is missing. Each helper casts its object arguments to one concrete type
 * and then reads or writes one member or forwards one call. A wrong argument type therefore throws
 * InvalidCastException, and a null target throws NullReferenceException when the member is used.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Csla.Core;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.VideoMediaPart;
using FenviDor.Components.Parts.WindowSelectorPart;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew;
using FenviDor.Models.HMI;
using FenviDor.Services;
using FenviDor.View;
using Caliburn.Micro;
using FenviDor.Hmi.Address;
using Torvoto.Services;

namespace FenviDor.GraphicsDesigner.ControlSetting
{
    public partial class ControlSettingViewModel : DialogScreenBase<ControlSettingsPropertyInfo>
    {

        /// <summary>
        /// Builds and returns a fresh DTO from one source object. A null controlSettingsProperty
        /// fails with NullReferenceException on the first member read. The source is not only read:
        /// its two word addresses get their type set to Word along the way.
        /// </summary>
        public ControlSettingsPropertyInfoDto PropertyInfoToPropertyInfoDto(ControlSettingsPropertyInfo controlSettingsProperty)
        {

            var controlSettingsPropertyInfoDto = new ControlSettingsPropertyInfoDto();
            if (controlSettingsPropertyInfoDto == null)
                throw new ArgumentNullException("controlSettingsPropertyInfoDto");

            // The order of the calls only matters where one step reads what another wrote.
            // Independent flags are copied in sequence, and the version is stamped after
            // everything else.
            SetNormalDisplay(controlSettingsPropertyInfoDto, GetPropertyInfoNormalDisplay(controlSettingsProperty));
            controlSettingsPropertyInfoDto.IsEnabled = controlSettingsProperty.IsEnabled;
            controlSettingsPropertyInfoDto.PlaySound = controlSettingsProperty.PlaySound;
            SetAudioToPlay(controlSettingsPropertyInfoDto, controlSettingsProperty.AudioToPlay);
            SetEnableType(controlSettingsPropertyInfoDto, ToEnableTypeDto(controlSettingsProperty.EnableType));
            SetIsShowDirtyMark(controlSettingsPropertyInfoDto, GetIsShowDirtyMark(controlSettingsProperty));
            SetIsHideWhenNotMatch(controlSettingsPropertyInfoDto, GetIsHideWhenNotMatch(controlSettingsProperty));
            SetIsDisableWhenNotMatch(controlSettingsPropertyInfoDto, GetIsDisableWhenNotMatch(controlSettingsProperty));
            SetIsLostFocusForever(controlSettingsPropertyInfoDto, GetIsLostFocusForever(controlSettingsProperty));
            SetIsLostFocusWhenNotMatch(controlSettingsPropertyInfoDto, GetIsLostFocusWhenNotMatch(controlSettingsProperty));

            // Visibility is copied only when the source has it. If it is null, the DTO keeps
            // whatever VisibilityInfo its constructor left. The create-if-missing step guarantees
            // that SaveVisibilityInfo always receives a non-null target.
            if (controlSettingsProperty.VisibilityInfo != null)
            {
                if (controlSettingsPropertyInfoDto.VisibilityInfo == null)
                    controlSettingsPropertyInfoDto.VisibilityInfo = new GraphicsVisibilityInfoDto();
                SaveVisibilityInfo(controlSettingsProperty.VisibilityInfo, controlSettingsPropertyInfoDto.VisibilityInfo);
            }

            SetIsAutoPopupPasswordWindow(controlSettingsPropertyInfoDto, GetIsAutoPopupPasswordWindow(controlSettingsProperty));
            SetMinPressTime2(controlSettingsPropertyInfoDto, GetMinPressTime2(controlSettingsProperty));
            SetIsConfirmBeforeOperation(controlSettingsPropertyInfoDto, GetIsConfirmBeforeOperation(controlSettingsProperty));
            SetWaitingTime(controlSettingsPropertyInfoDto, GetWaitingTime(controlSettingsProperty));
            SetIsRecordOperation(controlSettingsPropertyInfoDto, GetIsRecordOperation(controlSettingsProperty));

            // The operation message follows the same pattern through getters. GetOperationMsgDto
            // is called again after SetOperationMsg, so SaveTitleSetting writes into the instance
            // that was just attached.
            if (GetOperationMsg(controlSettingsProperty) != null)
            {
                if (GetOperationMsgDto(controlSettingsPropertyInfoDto) == null)
                    SetOperationMsg(controlSettingsPropertyInfoDto, new TitleSettingInfoDto());
                SaveTitleSetting(GetOperationMsg(controlSettingsProperty), GetOperationMsgDto(controlSettingsPropertyInfoDto));
            }

            SetMinInterval2(controlSettingsPropertyInfoDto, GetMinInterval(controlSettingsProperty));
            // Macro ids and their enable flags are copied separately for before and after, so a
            // macro Guid is carried over even when its flag is false.
            controlSettingsPropertyInfoDto.TriggerMacroBefore = controlSettingsProperty.TriggerMacroBefore;
            SetTriggerMacroAfter(controlSettingsPropertyInfoDto, controlSettingsProperty.TriggerMacroAfter);
            controlSettingsPropertyInfoDto.IsTriggerMacroBefore = controlSettingsProperty.IsTriggerMacroBefore;
            SetIsTriggerMacroAfter(controlSettingsPropertyInfoDto, controlSettingsProperty.IsTriggerMacroAfter);

            // These four notice flags are copied whether or not the matching address objects below
            // exist. A true flag can therefore sit next to a DTO address that was never set.
            controlSettingsPropertyInfoDto.IsNoticeBitAddressBefore = controlSettingsProperty.IsNoticeBitAddressBefore;
            controlSettingsPropertyInfoDto.IsNoticeBitAddressAfter = controlSettingsProperty.IsNoticeBitAddressAfter;
            controlSettingsPropertyInfoDto.IsNoticeWordAddressBefore = controlSettingsProperty.IsNoticeWordAddressBefore;
            controlSettingsPropertyInfoDto.IsNoticeWordAddressAfter = controlSettingsProperty.IsNoticeWordAddressAfter;

            // Each of the four addresses is copied only when present in the source, and the DTO
            // address is created first if absent. Bit addresses are passed on without changing
            // their type.
            if (controlSettingsProperty.BeforeBitAddress != null)
            {
                if (controlSettingsPropertyInfoDto.BeforeBitAddress == null)
                    controlSettingsPropertyInfoDto.BeforeBitAddress = new AddressInfoDto();
                SaveAddressInfo(controlSettingsProperty.BeforeBitAddress, controlSettingsPropertyInfoDto.BeforeBitAddress);
            }

            if (controlSettingsProperty.BeforeWordAddress != null)
            {
                if (controlSettingsPropertyInfoDto.BeforeWordAddress == null)
                    controlSettingsPropertyInfoDto.BeforeWordAddress = new AddressInfoDto();
                // The Word type is written onto the source address itself before SaveAddressInfo
                // runs, so that call works on an address already marked as Word. This mutates the
                // model object that was passed in.
                SetAddressInfoType(controlSettingsProperty.BeforeWordAddress, AddressType.Word);
                SaveAddressInfo(controlSettingsProperty.BeforeWordAddress, controlSettingsPropertyInfoDto.BeforeWordAddress);
            }

            if (controlSettingsProperty.AfterBitAddress != null)
            {
                if (controlSettingsPropertyInfoDto.AfterBitAddress == null)
                    controlSettingsPropertyInfoDto.AfterBitAddress = new AddressInfoDto();
                SaveAddressInfo(controlSettingsProperty.AfterBitAddress, controlSettingsPropertyInfoDto.AfterBitAddress);
            }

            if (controlSettingsProperty.AfterWordAddress != null)
            {
                if (controlSettingsPropertyInfoDto.AfterWordAddress == null)
                    controlSettingsPropertyInfoDto.AfterWordAddress = new AddressInfoDto();
                SetAddressInfoType(controlSettingsProperty.AfterWordAddress, AddressType.Word);
                SaveAddressInfo(controlSettingsProperty.AfterWordAddress, controlSettingsPropertyInfoDto.AfterWordAddress);
            }

            // Bit notify actions go through ToBitNotifyActionDto before being stored. Write
            // values, keyboard, focus-loop and pulse-width settings are copied as read.
            SetBitNotifyActionBefore(controlSettingsPropertyInfoDto, ToBitNotifyActionDto(GetBitNotifyActionBefore2(controlSettingsProperty)));
            SetBitNotifyActionAfter(controlSettingsPropertyInfoDto, ToBitNotifyActionDto(GetBitNotifyActionAfter2(controlSettingsProperty)));
            SetWriteValueBefore(controlSettingsPropertyInfoDto, GetWriteValueBefore2(controlSettingsProperty));
            SetWriteValueAfter(controlSettingsPropertyInfoDto, GetWriteValueAfter2(controlSettingsProperty));
            SetIsUseKeyboard(controlSettingsPropertyInfoDto, GetIsUseKeyboard(controlSettingsProperty));
            SetKeyId2(controlSettingsPropertyInfoDto, GetKeyId2(controlSettingsProperty));
            SetIsFocusLoop(controlSettingsPropertyInfoDto, GetIsFocusLoop(controlSettingsProperty));
            SetLoopValue(controlSettingsPropertyInfoDto, GetLoopValue(controlSettingsProperty));
            SetPulseWidthBefore(controlSettingsPropertyInfoDto, GetPulseWidthBefore2(controlSettingsProperty));
            SetPulseWidthAfter(controlSettingsPropertyInfoDto, GetPulseWidthAfter2(controlSettingsProperty));
            // Every DTO produced here carries version 5, set after all the fields have been
            // copied.
            SetVersion(controlSettingsPropertyInfoDto, 5);

            return controlSettingsPropertyInfoDto;
        }

        /// <summary>
        /// Calls Caliburn.Micro's NotifyOfPropertyChange, which raises PropertyChanged for the
        /// given name on the target object.
        /// </summary>
        internal static void RaisePropertyChanged(object target, object propertyName)
        {
            ((PropertyChangedBase)target).NotifyOfPropertyChange((string)propertyName);
        }

        /// <summary>
        /// Returns the value of Fs.StringParser as a plain object. It is meant to be handed to
        /// ParseString, which casts it to IStringParser.
        /// </summary>
        internal static object GetStringParser()
        {
            return Fs.StringParser;
        }

        /// <summary>
        /// Casts the text to string before parsing, so a null text reaches Parse as null.
        /// </summary>
        internal static object ParseString(object parser, object text)
        {
            return ((IStringParser)parser).Parse((string)text);
        }

        /// <summary>
        /// Sets the Caliburn.Micro screen title that is shown for the dialog.
        /// </summary>
        internal static void SetDisplayName(object screen, object displayName)
        {
            ((Caliburn.Micro.Screen)screen).DisplayName = (string)displayName;
        }

        internal static object GetPropertyName(object eventArgs)
        {
            return ((PropertyChangedEventArgs)eventArgs).PropertyName;
        }

        /// <summary>
        /// C# string != compares by value, not by reference. For example, "A" and "A" give false,
        /// "A" and "a" give true, and null and "" give true because null is not equal to an empty
        /// string.
        /// </summary>
        internal static bool AreStringsNotEqual(object left, object right)
        {
            return (string)left != (string)right;
        }

        /// <summary>
        /// Unlike most helpers here, this one returns the enum type directly rather than object.
        /// </summary>
        internal static ControlSettingsEnableType GetEnableType(object propertyInfo)
        {
            return ((ControlSettingsPropertyInfo)propertyInfo).EnableType;
        }

        /// <summary>
        /// Returns the visibility info as object, and null when the property info has none. Callers
        /// then pass it to the visibility helpers below.
        /// </summary>
        internal static object GetVisibilityInfo2(object propertyInfo)
        {
            return ((ControlSettingsPropertyInfo)propertyInfo).VisibilityInfo;
        }

        /// <summary>
        /// Writes the Enabled switch of a GraphicsVisibilityInfo.
        /// </summary>
        internal static void SetVisibilityEnabled(object visibilityInfo, bool enabled)
        {
            ((GraphicsVisibilityInfo)visibilityInfo).Enabled = enabled;
        }

        /// <summary>
        /// This and the next two helpers read the three visibility control switches: user level,
        /// user permission and logic.
        /// </summary>
        internal static bool GetControlUserLevel(object visibilityInfo)
        {
            return ((GraphicsVisibilityInfo)visibilityInfo).IsControlUserLevel;
        }

        internal static bool GetControlUserPermission(object visibilityInfo)
        {
            return ((GraphicsVisibilityInfo)visibilityInfo).IsControlUserPermission;
        }

        internal static bool GetControlLogic(object visibilityInfo)
        {
            return ((GraphicsVisibilityInfo)visibilityInfo).IsControlLogic;
        }

        /// <summary>
        /// Returns the minimum enable level and the selected permission as stored ints. No range is
        /// checked here.
        /// </summary>
        internal static int GetMinEnableLevel2(object visibilityInfo)
        {
            return ((GraphicsVisibilityInfo)visibilityInfo).MinEnableLevel;
        }

        internal static int GetSelectedPermission(object visibilityInfo)
        {
            return ((GraphicsVisibilityInfo)visibilityInfo).SelectedPermission;
        }

        /// <summary>
        /// Returns the condition collection as object, to be counted by GetConditionCount.
        /// </summary>
        internal static object GetConditionCollection(object visibilityInfo)
        {
            return ((GraphicsVisibilityInfo)visibilityInfo).ConditionCollection;
        }

        /// <summary>
        /// The cast accepts any Collection&lt;GraphicsVisibilityConditionInfo&gt;, including
        /// subclasses. An empty collection gives 0, and a null collection throws
        /// NullReferenceException.
        /// </summary>
        internal static int GetConditionCount(object conditions)
        {
            return ((Collection<GraphicsVisibilityConditionInfo>)conditions).Count;
        }

        /// <summary>
        /// The before-side accessors pair each notice flag with its address, and each macro flag
        /// with its macro Guid. The after-side accessors further down mirror them.
        /// </summary>
        internal static bool GetNoticeBitAddressBefore(object propertyInfo)
        {
            return ((ControlSettingsPropertyInfo)propertyInfo).IsNoticeBitAddressBefore;
        }

        internal static object GetBeforeBitAddress(object propertyInfo)
        {
            return ((ControlSettingsPropertyInfo)propertyInfo).BeforeBitAddress;
        }

        /// <summary>
        /// Reads the DeviceId of an AddressInfo so that callers can compare it with AreGuidsEqual.
        /// </summary>
        internal static Guid GetAddressDeviceId(object addressInfo)
        {
            return ((AddressInfo)addressInfo).DeviceId;
        }

        /// <summary>
        /// Guid == compares all 128 bits by value, so two separately parsed copies of the same Guid
        /// compare equal.
        /// </summary>
        internal static bool AreGuidsEqual(Guid left, Guid right)
        {
            return left == right;
        }

        internal static bool GetNoticeWordAddressBefore2(object propertyInfo)
        {
            return ((ControlSettingsPropertyInfo)propertyInfo).IsNoticeWordAddressBefore;
        }

        internal static object GetBeforeWordAddress(object propertyInfo)
        {
            return ((ControlSettingsPropertyInfo)propertyInfo).BeforeWordAddress;
        }

        internal static bool GetTriggerMacroBeforeFlag(object propertyInfo)
        {
            return ((ControlSettingsPropertyInfo)propertyInfo).IsTriggerMacroBefore;
        }

        internal static Guid GetTriggerMacroBefore(object propertyInfo)
        {
            return ((ControlSettingsPropertyInfo)propertyInfo).TriggerMacroBefore;
        }

        /// <summary>
        /// After-side counterparts of the before-side accessors above, using the same casts and
        /// returning values in the same form.
        /// </summary>
        internal static bool GetNoticeBitAddressAfter(object propertyInfo)
        {
            return ((ControlSettingsPropertyInfo)propertyInfo).IsNoticeBitAddressAfter;
        }

        internal static object GetAfterBitAddress2(object propertyInfo)
        {
            return ((ControlSettingsPropertyInfo)propertyInfo).AfterBitAddress;
        }

        internal static bool GetNoticeWordAddressAfter2(object propertyInfo)
        {
            return ((ControlSettingsPropertyInfo)propertyInfo).IsNoticeWordAddressAfter;
        }

        internal static object GetAfterWordAddress(object propertyInfo)
        {
            return ((ControlSettingsPropertyInfo)propertyInfo).AfterWordAddress;
        }

        internal static bool GetTriggerMacroAfterFlag(object propertyInfo)
        {
            return ((ControlSettingsPropertyInfo)propertyInfo).IsTriggerMacroAfter;
        }

        internal static Guid GetTriggerMacroAfter(object propertyInfo)
        {
            return ((ControlSettingsPropertyInfo)propertyInfo).TriggerMacroAfter;
        }

        /// <summary>
        /// Returns SoundVisibility as object. It is typically compared with AreStringsEqual or
        /// AreStringsNotEqual, whose casts require a string or null.
        /// </summary>
        internal static object GetSoundVisibility(object propertyInfo)
        {
            return ((ControlSettingsPropertyInfo)propertyInfo).SoundVisibility;
        }

        /// <summary>
        /// String value equality, for example null == null is true and "A" == "A" is true. This is
        /// the exact inverse of AreStringsNotEqual.
        /// </summary>
        internal static bool AreStringsEqual(object left, object right)
        {
            return (string)left == (string)right;
        }

        internal static bool GetPlaySound(object propertyInfo)
        {
            return ((ControlSettingsPropertyInfo)propertyInfo).PlaySound;
        }

        /// <summary>
        /// Returns the audio Guid even when PlaySound is false.
        /// </summary>
        internal static Guid GetAudioToPlay(object propertyInfo)
        {
            return ((ControlSettingsPropertyInfo)propertyInfo).AudioToPlay;
        }

        /// <summary>
        /// The numeric character part takes a ControlSettingsData object, not a
        /// ControlSettingsPropertyInfo like the other parts below.
        /// </summary>
        internal static void SetNumericCharControlSettings(object numericChar, object settingsData)
        {
            ((NumericCharInfo)numericChar).ControlSettingsData = (ControlSettingsData)settingsData;
        }

        /// <summary>
        /// Each of these setters assigns the property info to one part type. The target property
        /// name differs by part: ControlSettingInfo, ControlSettings or ControlSettingsProperty.
        /// </summary>
        internal static void SetSliderControlSettings(object slider, object propertyInfo)
        {
            ((SliderInfo)slider).ControlSettingInfo = (ControlSettingsPropertyInfo)propertyInfo;
        }

        internal static void SetSlidingControlSettings(object sliding, object propertyInfo)
        {
            ((SlidingInfo)sliding).ControlSettings = (ControlSettingsPropertyInfo)propertyInfo;
        }

        internal static void SetSingleSelectorControlSettings(object singleSelector, object propertyInfo)
        {
            ((SingleSelectorInfo)singleSelector).ControlSettingsProperty = (ControlSettingsPropertyInfo)propertyInfo;
        }

        internal static void SetSwitchChangeControlSettings(object switchChange, object propertyInfo)
        {
            ((SwitchChangeInfo)switchChange).ControlSettingsProperty = (ControlSettingsPropertyInfo)propertyInfo;
        }

        internal static void SetSwitchControlSettings(object switchInfo, object propertyInfo)
        {
            ((SwitchInfo)switchInfo).ControlSettingsProperty = (ControlSettingsPropertyInfo)propertyInfo;
        }

        internal static void SetWindowSelectorControlSettings(object windowSelector, object propertyInfo)
        {
            ((WindowSelectorInfo)windowSelector).ControlSettingsProperty = (ControlSettingsPropertyInfo)propertyInfo;
        }

        internal static void SetTableControlSettings(object table, object propertyInfo)
        {
            ((TableInfo)table).ControlSettingInfo = (ControlSettingsPropertyInfo)propertyInfo;
        }

        internal static void SetMediaPlayerControlSettings(object mediaPlayer, object propertyInfo)
        {
            ((MediaPlayerInfo)mediaPlayer).ControlSettingsProperty = (ControlSettingsPropertyInfo)propertyInfo;
        }

        internal static void SetRecipeDisplayControlSettings(object recipeDisplay, object propertyInfo)
        {
            ((RecipeDisplayInfo)recipeDisplay).ControlSettings = (ControlSettingsPropertyInfo)propertyInfo;
        }

        /// <summary>
        /// Calls the view model's own OnViewClosed on a screen that is passed in as object.
        /// </summary>
        internal static void InvokeViewClosed(object screen)
        {
            ((ControlSettingViewModel)screen).OnViewClosed();
        }

        /// <summary>
        /// Reruns the rules of the property info for a single property, which is cast to Csla's
        /// IPropertyInfo.
        /// </summary>
        internal static void CheckPropertyRules(object propertyInfo, object property)
        {
            ((ControlSettingsPropertyInfo)propertyInfo).CheckRules((IPropertyInfo)property);
        }

        /// <summary>
        /// Forwards to Refresh on the property info.
        /// </summary>
        internal static void RefreshPropertyInfo(object propertyInfo)
        {
            ((ControlSettingsPropertyInfo)propertyInfo).Refresh();
        }

        internal static bool GetEnabledState(object propertyInfo)
        {
            return ((ControlSettingsPropertyInfo)propertyInfo).IsEnabled;
        }

        /// <summary>
        /// These two setters write the same DTO fields that the conversion above assigns directly.
        /// </summary>
        internal static void SetDtoEnabled(object propertyInfoDto, bool enabled)
        {
            ((ControlSettingsPropertyInfoDto)propertyInfoDto).IsEnabled = enabled;
        }

        internal static void SetDtoPlaySound(object propertyInfoDto, bool playSound)
        {
            ((ControlSettingsPropertyInfoDto)propertyInfoDto).PlaySound = playSound;
        }
    }
}

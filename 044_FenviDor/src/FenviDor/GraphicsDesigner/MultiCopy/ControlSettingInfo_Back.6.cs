/*
 * Gives ControlSettingInfo_Back a set of static helpers. Each helper takes its targets as object,
 * casts them to one fixed type and does a single thing: runs a CSLA business-object hook, reads or
 * writes one ControlSettingsPropertyInfoDto property, converts an enum, or fetches or saves a
 * child. Values leave a DTO through the ReadDto helpers, the FromDto converters and the
 * FetchAsChild calls, and go back into one through ToDto, Save and the WriteDto helpers. None of
 * the helpers keeps state of its own. A target of the wrong type throws InvalidCastException at
 * the cast, a null target throws NullReferenceException at the member access, and every helper
 * carries NoInlining so the JIT keeps each one a separate call.
 */
using Csla;
using Csla.Core;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Model;
using System;
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.MultiCopy
{
    public partial class ControlSettingInfo_Back : XmlModelBase<ControlSettingInfo_Back>, IControlSettingsPropertyModel
    {
        /// <summary>
        /// Returns the constant true. Because of NoInlining the JIT cannot see the constant at a
        /// call site, so a branch on the result stays in the compiled code.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AlwaysTrue()
        {
            return true;
        }

        /// <summary>
        /// Returns false under the same NoInlining rule as AlwaysTrue, so the JIT cannot fold the
        /// value into its caller either.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AlwaysFalse()
        {
            return false;
        }

        /// <summary>
        /// Calls Bootstrap.Bootstrapper.Initialize with no guard of its own, so Initialize runs
        /// again on every call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RunStartupTask()
        {
            Bootstrap.Bootstrapper.Initialize();
        }

        /// <summary>
        /// Casts to XmlModelBase&lt;ControlSettingInfo_Back&gt; and raises its OnFetched hook. Any
        /// other model type fails the cast, because each generic instantiation of XmlModelBase is a
        /// distinct type. NotifyFetchedAlt makes exactly the same call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void NotifyFetched(object a)
        {
            ((XmlModelBase<ControlSettingInfo_Back>)a).OnFetched();
        }

        /// <summary>
        /// Passes the StreamingContext unchanged to OnDeserialized. This cast is to
        /// ModelBase&lt;ControlSettingInfo_Back&gt;, not to the XmlModelBase that the fetch hooks
        /// use.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void NotifyDeserialized(object a, StreamingContext b)
        {
            ((ModelBase<ControlSettingInfo_Back>)a).OnDeserialized(b);
        }

        /// <summary>
        /// Casts both arguments: the target to ModelBase&lt;ControlSettingInfo_Back&gt; and the
        /// second argument to IHmiProject, which OnReferenced then receives.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void NotifyReferenced(object a, object b)
        {
            ((ModelBase<ControlSettingInfo_Back>)a).OnReferenced((FenviDor.Hmi.Project.IHmiProject)b);
        }

        /// <summary>
        /// Returns the CSLA BusinessRules collection typed as object. RegisterRule casts it back to
        /// Csla.Rules.BusinessRules before it adds a rule.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBusinessRules(object a)
        {
            return ((BusinessBase)a).BusinessRules;
        }

        /// <summary>
        /// Takes no project, unlike NotifyReferenced, and only runs OnUnReferenced on the model.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void NotifyUnReferenced(object a)
        {
            ((ModelBase<ControlSettingInfo_Back>)a).OnUnReferenced();
        }

        /// <summary>
        /// The second argument must be a ChildChangedEventArgs. It goes straight into the target's
        /// CSLA OnChildChanged handler.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void NotifyChildChanged(object a, object b)
        {
            ((BusinessBase)a).OnChildChanged((ChildChangedEventArgs)b);
        }

        /// <summary>
        /// Reads the ChildObject of a ChildChangedEventArgs, which is the child whose change is
        /// being reported, and returns it as object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetChildObject(object a)
        {
            return ((ChildChangedEventArgs)a).ChildObject;
        }

        /// <summary>
        /// Casts the second argument to IPropertyInfo and lets CheckRulesAndNotifyChanged run the
        /// rules and the change notification for that one property.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CheckRulesAndNotify(object a, object b)
        {
            ((ModelBase<ControlSettingInfo_Back>)a).CheckRulesAndNotifyChanged((IPropertyInfo)b);
        }

        /// <summary>
        /// Adds the handler with +=, so each call adds one more subscription and a handler added
        /// twice runs twice per change. A null handler leaves the event as it was.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SubscribePropertyChanged(object a, object b)
        {
            ((BindableBase)a).PropertyChanged += (System.ComponentModel.PropertyChangedEventHandler)b;
        }

        /// <summary>
        /// In CSLA, OnUnknownPropertyChanged raises PropertyChanged without naming a property. Data
        /// binding reads that as every property having changed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void NotifyUnknownPropertyChanged(object a)
        {
            ((BindableBase)a).OnUnknownPropertyChanged();
        }

        /// <summary>
        /// Marks one property as changed through CSLA PropertyHasChanged. RaisePropertyHasChanged
        /// makes exactly the same cast and call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void MarkPropertyChanged(object a, object b)
        {
            ((BusinessBase)a).PropertyHasChanged((IPropertyInfo)b);
        }

        /// <summary>
        /// Runs the object's AddBusinessRules override. Single rules go in through RegisterRule, on
        /// the collection that GetBusinessRules returns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RegisterBusinessRules(object a)
        {
            ((BusinessBase)a).AddBusinessRules();
        }

        /// <summary>
        /// The first argument must be the Csla.Rules.BusinessRules from GetBusinessRules and the
        /// second an IBusinessRule, which AddRule then registers.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RegisterRule(object a, object b)
        {
            ((Csla.Rules.BusinessRules)a).AddRule((Csla.Rules.IBusinessRule)b);
        }

        /// <summary>
        /// Makes the same call as MarkPropertyChanged, so either helper has the same effect on the
        /// target.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RaisePropertyHasChanged(object a, object b)
        {
            ((BusinessBase)a).PropertyHasChanged((IPropertyInfo)b);
        }

        /// <summary>
        /// Sets Enabled on a GraphicsVisibilityInfo, the type that FetchVisibilityInfoChild builds
        /// from a DTO.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetVisibilityEnabled(object a, bool b)
        {
            ((FenviDor.Components.GraphicsVisibilityInfo)a).Enabled = b;
        }

        /// <summary>
        /// Passes the flag unchanged to TitleSettingInfo.CheckTextLibIdRule. The target must be a
        /// TitleSettingInfo, like the one FetchTitleSettingInfoChild returns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ApplyTextLibIdRule(object a, bool b)
        {
            ((FenviDor.Models.HMI.TitleSettingInfo)a).CheckTextLibIdRule(b);
        }

        /// <summary>
        /// Returns whatever ModelBase.IsPropertyEffective reports for the given IPropertyInfo. The
        /// second argument must implement that interface or the cast throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool CheckPropertyEffective(object a, object b)
        {
            return ((ModelBase<ControlSettingInfo_Back>)a).IsPropertyEffective((IPropertyInfo)b);
        }

        /// <summary>
        /// Reads the DTO's int Version. Every ReadDto and WriteDto helper casts its first argument
        /// to ControlSettingsPropertyInfoDto, so any other object fails at that cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ReadDtoVersion(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).Version;
        }

        /// <summary>
        /// Each WriteDto helper assigns exactly one DTO property. Most of them have a ReadDto
        /// partner that reads the same property with the same type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteDtoIsUseKeyboard(object a, bool b)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsUseKeyboard = b;
        }

        /// <summary>
        /// KeyId is a plain int, and no range check happens here, so a negative or zero value
        /// reaches the DTO as given.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteDtoKeyId(object a, int b)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).KeyId = b;
        }

        /// <summary>
        /// Writes IsFocuseLoop. ReadDtoIsFocuseLoop reads the same property back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteDtoIsFocuseLoop(object a, bool b)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsFocuseLoop = b;
        }

        /// <summary>
        /// LoopValue is an int written with no bounds check. ReadDtoLoopValue is its reader.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteDtoLoopValue(object a, int b)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).LoopValue = b;
        }

        /// <summary>
        /// Reads IsSetOnBefore. ReadDtoIsSetOnAfter reads the After counterpart of this flag.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadDtoIsSetOnBefore(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsSetOnBefore;
        }

        /// <summary>
        /// Takes the DTO enum BitNotifyActionTypeDto, not the Hmi BitNotifyActionType that
        /// ConvertBitNotifyActionFromDto produces.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteDtoBitNotifyActionBefore(object a, FenviDor.Components.Parts.BitNotifyActionTypeDto b)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).BitNotifyActionBefore = b;
        }

        /// <summary>
        /// Reads IsSetOnAfter, the After counterpart of ReadDtoIsSetOnBefore.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadDtoIsSetOnAfter(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsSetOnAfter;
        }

        /// <summary>
        /// After counterpart of WriteDtoBitNotifyActionBefore. It also takes the DTO enum type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteDtoBitNotifyActionAfter(object a, FenviDor.Components.Parts.BitNotifyActionTypeDto b)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).BitNotifyActionAfter = b;
        }

        /// <summary>
        /// Writes PulseWidthBefore as a double with no range check. ReadDtoPulseWidthBefore reads
        /// it back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteDtoPulseWidthBefore(object a, double b)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).PulseWidthBefore = b;
        }

        /// <summary>
        /// After counterpart of WriteDtoPulseWidthBefore, also a double with no range check.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteDtoPulseWidthAfter(object a, double b)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).PulseWidthAfter = b;
        }

        /// <summary>
        /// Returns the CSLA BypassPropertyChecks object typed as object. In CSLA that object is
        /// disposable and checks stay bypassed until it is disposed. ReleaseResources accepts any
        /// IDisposable, so it can end that scope.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBypassPropertyChecks(object a)
        {
            return ((BusinessBase)a).BypassPropertyChecks;
        }

        /// <summary>
        /// Reads IsEnabled. WriteDtoIsEnabled writes the same property.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadDtoIsEnabled(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsEnabled;
        }

        /// <summary>
        /// Reads the PlaySound flag. AudioToPlay is read separately by the next helper.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadDtoPlaySound(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).PlaySound;
        }

        /// <summary>
        /// AudioToPlay is a Guid and is returned by value, unlike the address and child reads,
        /// which come back as object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Guid ReadDtoAudioToPlay(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).AudioToPlay;
        }

        /// <summary>
        /// Reads EnableType in its DTO enum form. ConvertEnableTypeFromDto turns it into the Hmi
        /// ControlSettingsEnableType.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Components.Parts.ControlSettingsEnableTypeDto ReadDtoEnableType(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).EnableType;
        }

        /// <summary>
        /// Wraps ControlSettingsEnableTypeExtension.FromDto. ConvertEnableTypeToDto wraps the
        /// reverse ToDto.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Components.Parts.ControlSettingsEnableType ConvertEnableTypeFromDto(FenviDor.Components.Parts.ControlSettingsEnableTypeDto a)
        {
            return FenviDor.Hmi.Components.Parts.ControlSettingsEnableTypeExtension.FromDto(a);
        }

        /// <summary>
        /// Reads IsShowDirtyMark. WriteDtoIsShowDirtyMark is its writer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadDtoIsShowDirtyMark(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsShowDirtyMark;
        }

        /// <summary>
        /// Reads IsHideWhenNotMatch, which sits beside IsDisableWhenNotMatch and
        /// IsLostFocusWhenNotMatch in the DTO.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadDtoIsHideWhenNotMatch(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsHideWhenNotMatch;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadDtoIsDisableWhenNotMatch(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsDisableWhenNotMatch;
        }

        /// <summary>
        /// Reads IsLostFocusForever. WriteDtoIsLostFocusForever writes it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadDtoIsLostFocusForever(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsLostFocusForever;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadDtoIsLostFocusWhenNotMatch(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsLostFocusWhenNotMatch;
        }

        /// <summary>
        /// Returns VisibilityInfo typed as object. WriteDtoVisibilityInfo casts values for this
        /// same property to GraphicsVisibilityInfoDto, which is also the type
        /// FetchVisibilityInfoChild expects.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadDtoVisibilityInfo(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).VisibilityInfo;
        }

        /// <summary>
        /// Builds the model child through GraphicsVisibilityInfo.FetchAsChild from a
        /// GraphicsVisibilityInfoDto. SaveVisibilityInfo goes the other way.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FetchVisibilityInfoChild(object a)
        {
            return FenviDor.Components.GraphicsVisibilityInfo.FetchAsChild((FenviDor.Components.GraphicsVisibilityInfoDto)a);
        }

        /// <summary>
        /// Reads IsAutoPopupPasswordWindow. WriteDtoIsAutoPopupPasswordWindow writes it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadDtoIsAutoPopupPasswordWindow(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsAutoPopupPasswordWindow;
        }

        /// <summary>
        /// MinPressTime is a uint, so it cannot hold a negative value. WriteDtoMinPressTime writes
        /// it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ReadDtoMinPressTime(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).MinPressTime;
        }

        /// <summary>
        /// Reads the IsConfirmBeforeOperation flag. WaitingTime is read by the next helper.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadDtoIsConfirmBeforeOperation(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsConfirmBeforeOperation;
        }

        /// <summary>
        /// WaitingTime is a uint, so its range starts at zero.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ReadDtoWaitingTime(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).WaitingTime;
        }

        /// <summary>
        /// Reads IsRecordOperation. OperationMsg is read separately as object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadDtoIsRecordOperation(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsRecordOperation;
        }

        /// <summary>
        /// Returns OperationMsg typed as object, so a caller must cast it to the type it actually
        /// holds.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadDtoOperationMsg(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).OperationMsg;
        }

        /// <summary>
        /// Builds a TitleSettingInfo through FetchAsChild from a TitleSettingInfoDto. The result is
        /// the type that ApplyTextLibIdRule works on.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FetchTitleSettingInfoChild(object a)
        {
            return FenviDor.Models.HMI.TitleSettingInfo.FetchAsChild((FenviDor.Models.HMI.TitleSettingInfoDto)a);
        }

        /// <summary>
        /// MinInterval is a uint, so its range starts at zero like the other time values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ReadDtoMinInterval(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).MinInterval;
        }

        /// <summary>
        /// TriggerMacroBefore is a Guid. ReadDtoIsTriggerMacroBefore reads the separate flag that
        /// sits beside it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Guid ReadDtoTriggerMacroBefore(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).TriggerMacroBefore;
        }

        /// <summary>
        /// After counterpart of ReadDtoTriggerMacroBefore, also a Guid returned by value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Guid ReadDtoTriggerMacroAfter(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).TriggerMacroAfter;
        }

        /// <summary>
        /// Reads the IsTriggerMacroBefore flag, kept apart from the TriggerMacroBefore Guid.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadDtoIsTriggerMacroBefore(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsTriggerMacroBefore;
        }

        /// <summary>
        /// Reads the IsTriggerMacroAfter flag, kept apart from the TriggerMacroAfter Guid.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadDtoIsTriggerMacroAfter(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsTriggerMacroAfter;
        }

        /// <summary>
        /// Reads IsNoticeBitAddressBefore. The bit and word addresses themselves are read as object
        /// further down.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadDtoIsNoticeBitAddressBefore(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsNoticeBitAddressBefore;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadDtoIsNoticeBitAddressAfter(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsNoticeBitAddressAfter;
        }

        /// <summary>
        /// Reads IsNoticeWordAddressBefore. ReadDtoBeforeWordAddress reads the matching address.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadDtoIsNoticeWordAddressBefore(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsNoticeWordAddressBefore;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadDtoIsNoticeWordAddressAfter(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsNoticeWordAddressAfter;
        }

        /// <summary>
        /// Returns BeforeBitAddress typed as object. The caller casts it to the type it actually
        /// holds.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadDtoBeforeBitAddress(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).BeforeBitAddress;
        }

        /// <summary>
        /// Builds an AddressInfo through FetchAsChild. The argument must be an AddressInfoDto,
        /// since no other type passes the cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FetchAddressInfoChild(object a)
        {
            return FenviDor.Models.HMI.AddressInfo.FetchAsChild((FenviDor.Models.HMI.AddressInfoDto)a);
        }

        /// <summary>
        /// Returns BeforeWordAddress typed as object, in the same way as the bit address read.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadDtoBeforeWordAddress(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).BeforeWordAddress;
        }

        /// <summary>
        /// Returns AfterBitAddress typed as object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadDtoAfterBitAddress(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).AfterBitAddress;
        }

        /// <summary>
        /// Returns AfterWordAddress typed as object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadDtoAfterWordAddress(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).AfterWordAddress;
        }

        /// <summary>
        /// Reads BitNotifyActionBefore in DTO form. ConvertBitNotifyActionFromDto maps it to the
        /// Hmi enum.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Components.Parts.BitNotifyActionTypeDto ReadDtoBitNotifyActionBefore(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).BitNotifyActionBefore;
        }

        /// <summary>
        /// Wraps BitNotifyActionTypeExtension.FromDto. The Before and After reads both return the
        /// DTO enum type this converter takes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Components.Parts.BitNotifyActionType ConvertBitNotifyActionFromDto(FenviDor.Components.Parts.BitNotifyActionTypeDto a)
        {
            return FenviDor.Hmi.Components.Parts.BitNotifyActionTypeExtension.FromDto(a);
        }

        /// <summary>
        /// After counterpart of ReadDtoBitNotifyActionBefore, with the same DTO enum type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Components.Parts.BitNotifyActionTypeDto ReadDtoBitNotifyActionAfter(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).BitNotifyActionAfter;
        }

        /// <summary>
        /// WriteValueBefore is a double returned by value with no rounding here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double ReadDtoWriteValueBefore(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).WriteValueBefore;
        }

        /// <summary>
        /// After counterpart of ReadDtoWriteValueBefore.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double ReadDtoWriteValueAfter(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).WriteValueAfter;
        }

        /// <summary>
        /// Reads KeyId. WriteDtoKeyId writes it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ReadDtoKeyId(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).KeyId;
        }

        /// <summary>
        /// Reads IsUseKeyboard. WriteDtoIsUseKeyboard writes it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadDtoIsUseKeyboard(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsUseKeyboard;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadDtoIsFocuseLoop(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsFocuseLoop;
        }

        /// <summary>
        /// Reads LoopValue as an int.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ReadDtoLoopValue(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).LoopValue;
        }

        /// <summary>
        /// Reads PulseWidthBefore as a double.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double ReadDtoPulseWidthBefore(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).PulseWidthBefore;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double ReadDtoPulseWidthAfter(object a)
        {
            return ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).PulseWidthAfter;
        }

        /// <summary>
        /// Calls Dispose on any IDisposable, for example the object that GetBypassPropertyChecks
        /// returns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ReleaseResources(object a)
        {
            ((System.IDisposable)a).Dispose();
        }

        /// <summary>
        /// Same cast and OnFetched call as NotifyFetched.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void NotifyFetchedAlt(object a)
        {
            ((XmlModelBase<ControlSettingInfo_Back>)a).OnFetched();
        }

        /// <summary>
        /// Writes IsEnabled, the reverse of ReadDtoIsEnabled.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteDtoIsEnabled(object a, bool b)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsEnabled = b;
        }

        /// <summary>
        /// Writes PlaySound. AudioToPlay has its own writer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteDtoPlaySound(object a, bool b)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).PlaySound = b;
        }

        /// <summary>
        /// Writes the AudioToPlay Guid by value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteDtoAudioToPlay(object a, Guid b)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).AudioToPlay = b;
        }

        /// <summary>
        /// Wraps ControlSettingsEnableTypeExtension.ToDto. Its result is the type that
        /// WriteDtoEnableType takes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Components.Parts.ControlSettingsEnableTypeDto ConvertEnableTypeToDto(FenviDor.Hmi.Components.Parts.ControlSettingsEnableType a)
        {
            return FenviDor.Hmi.Components.Parts.ControlSettingsEnableTypeExtension.ToDto(a);
        }

        /// <summary>
        /// Takes the DTO enum form of EnableType, so an Hmi value goes through
        /// ConvertEnableTypeToDto first.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteDtoEnableType(object a, FenviDor.Components.Parts.ControlSettingsEnableTypeDto b)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).EnableType = b;
        }

        /// <summary>
        /// Writes IsShowDirtyMark.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteDtoIsShowDirtyMark(object a, bool b)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsShowDirtyMark = b;
        }

        /// <summary>
        /// Writes IsHideWhenNotMatch.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteDtoIsHideWhenNotMatch(object a, bool b)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsHideWhenNotMatch = b;
        }

        /// <summary>
        /// Writes IsDisableWhenNotMatch.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteDtoIsDisableWhenNotMatch(object a, bool b)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsDisableWhenNotMatch = b;
        }

        /// <summary>
        /// Writes IsLostFocusForever.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteDtoIsLostFocusForever(object a, bool b)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsLostFocusForever = b;
        }

        /// <summary>
        /// Writes IsLostFocusWhenNotMatch.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteDtoIsLostFocusWhenNotMatch(object a, bool b)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsLostFocusWhenNotMatch = b;
        }

        /// <summary>
        /// Casts the value to GraphicsVisibilityInfoDto before it is assigned. A null value passes
        /// that cast and is stored as null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteDtoVisibilityInfo(object a, object b)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).VisibilityInfo = (FenviDor.Components.GraphicsVisibilityInfoDto)b;
        }

        /// <summary>
        /// Calls GraphicsVisibilityInfo.Save with a GraphicsVisibilityInfoDto argument, the reverse
        /// direction of FetchVisibilityInfoChild.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SaveVisibilityInfo(object a, object b)
        {
            ((FenviDor.Components.GraphicsVisibilityInfo)a).Save((FenviDor.Components.GraphicsVisibilityInfoDto)b);
        }

        /// <summary>
        /// Writes IsAutoPopupPasswordWindow.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteDtoIsAutoPopupPasswordWindow(object a, bool b)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).IsAutoPopupPasswordWindow = b;
        }

        /// <summary>
        /// Writes MinPressTime as a uint, the reverse of ReadDtoMinPressTime. A negative number
        /// cannot be passed without a cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteDtoMinPressTime(object a, uint b)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)a).MinPressTime = b;
        }
    }
}

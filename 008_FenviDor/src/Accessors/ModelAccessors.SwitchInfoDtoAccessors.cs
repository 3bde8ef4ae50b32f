/*
 * Copies control settings from an HMI ControlSettingsPropertyModel into a
 * ControlSettingsPropertyInfoDto, and fills a switch part's SwitchInfoDto tree one property at a
 * time. Each method takes its object as plain object, casts it to one concrete type and reads or
 * writes a single member. A wrong type throws InvalidCastException and a null target or source
 * throws NullReferenceException. Getters that return nested DTOs let a caller walk down the tree
 * (switch, display settings, position; tag status, font style, font, advanced settings) and hand
 * each child to the setters for that level. Setters change the passed object in place, and every
 * method is marked NoInlining, so the runtime keeps it as a separate call and never merges it into
 * its caller.
 */
using System;
using System.Runtime.CompilerServices;

namespace Accessors
{
    internal static partial class ModelAccessors
    {
        /// <summary>
        /// This file has no reader for the confirm flag, so the bool comes from the caller. The
        /// same holds for RecordOperation and OperationMsg below.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlConfirmBeforeOperation(object target, bool value)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)target).IsConfirmBeforeOperation = value;
        }
        /// <summary>
        /// Reads WaitingTime as a uint, the same type SetControlWaitingTime takes, so chaining the
        /// two copies the value unchanged. For example, 1500 on the model becomes 1500 on the DTO,
        /// with no conversion or range check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint GetControlWaitingTime(object source)
        {
            // The source must be a ControlSettingsPropertyModel, while the setters cast to
            // ControlSettingsPropertyInfoDto. Getter and setter arguments can't be swapped unless
            // one type derives from the other.
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)source).WaitingTime;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlWaitingTime(object target, uint value)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)target).WaitingTime = value;
        }
        /// <summary>
        /// Writes IsRecordOperation and affects no other DTO member.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlRecordOperation(object target, bool value)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)target).IsRecordOperation = value;
        }
        /// <summary>
        /// The value must be a TitleSettingInfoDto or null. Null passes the cast and is stored as
        /// null. Any other type throws before the assignment, so the DTO keeps its previous
        /// message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlOperationMessage(object target, object value)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)target).OperationMsg = (FenviDor.Models.HMI.TitleSettingInfoDto)value;
        }
        /// <summary>
        /// Reads MinInterval as a uint for SetControlMinInterval. It is copied independently of
        /// WaitingTime, and nothing here relates the two values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint GetControlMinInterval(object source)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)source).MinInterval;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlMinInterval(object target, uint value)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)target).MinInterval = value;
        }
        /// <summary>
        /// Returns only the macro Guid. Whether the macro is enabled is a separate bool, read by
        /// IsControlTriggerMacroBefore.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetControlTriggerMacroBefore(object source)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)source).TriggerMacroBefore;
        }
        /// <summary>
        /// This overload writes the Guid, and SetControlTriggerMacroBeforeFlag writes the bool.
        /// Copying one without the other can leave the DTO's id and flag out of step with the
        /// model.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlTriggerMacroBefore(object target, Guid value)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)target).TriggerMacroBefore = value;
        }
        /// <summary>
        /// Same pattern as the "before" pair: the Guid is read here, and its flag is read by
        /// IsControlTriggerMacroAfter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetControlTriggerMacroAfter(object source)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)source).TriggerMacroAfter;
        }
        /// <summary>
        /// Writes the after-macro Guid. SetControlTriggerMacroAfterFlag writes the matching bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlTriggerMacroAfter(object target, Guid value)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)target).TriggerMacroAfter = value;
        }
        /// <summary>
        /// Reads the enable flag for the before-macro. It is paired with
        /// SetControlTriggerMacroBeforeFlag, not with SetControlTriggerMacroBefore.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsControlTriggerMacroBefore(object source)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)source).IsTriggerMacroBefore;
        }
        /// <summary>
        /// Writes only the bool, leaving TriggerMacroBefore's Guid as it was.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlTriggerMacroBeforeFlag(object target, bool value)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)target).IsTriggerMacroBefore = value;
        }
        /// <summary>
        /// Reads the enable flag for the after-macro, for SetControlTriggerMacroAfterFlag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsControlTriggerMacroAfter(object source)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)source).IsTriggerMacroAfter;
        }
        /// <summary>
        /// Writes only the bool, leaving TriggerMacroAfter's Guid as it was.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlTriggerMacroAfterFlag(object target, bool value)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)target).IsTriggerMacroAfter = value;
        }
        /// <summary>
        /// The four notice flags (bit or word, before or after) are separate bools. Each has its
        /// own read and write pair, and copying one never touches the others.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsControlNoticeBitAddressBefore(object source)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)source).IsNoticeBitAddressBefore;
        }
        /// <summary>
        /// Writes IsNoticeBitAddressBefore only.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlNoticeBitAddressBefore(object target, bool value)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)target).IsNoticeBitAddressBefore = value;
        }
        /// <summary>
        /// Reads IsNoticeBitAddressAfter for SetControlNoticeBitAddressAfter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsControlNoticeBitAddressAfter(object source)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)source).IsNoticeBitAddressAfter;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlNoticeBitAddressAfter(object target, bool value)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)target).IsNoticeBitAddressAfter = value;
        }
        /// <summary>
        /// Reads the word-address flag. It is independent of the bit-address flag with the same
        /// timing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsControlNoticeWordAddressBefore(object source)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)source).IsNoticeWordAddressBefore;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlNoticeWordAddressBefore(object target, bool value)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)target).IsNoticeWordAddressBefore = value;
        }
        /// <summary>
        /// Reads IsNoticeWordAddressAfter for SetControlNoticeWordAddressAfter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsControlNoticeWordAddressAfter(object source)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)source).IsNoticeWordAddressAfter;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlNoticeWordAddressAfter(object target, bool value)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)target).IsNoticeWordAddressAfter = value;
        }
        /// <summary>
        /// Replaces the whole display-settings object on the switch. Values written earlier through
        /// a reference to the old object no longer reach this switch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSwitchDisplaySettings(object target, object value)
        {
            ((FenviDor.Components.Parts.SwitchPart.SwitchInfoDto)target).DisplaySettings = (FenviDor.Components.Parts.DisplaySettingsWithConditionInfoDto)value;
        }
        /// <summary>
        /// Returns the same reference the switch holds, so setters applied to it change the switch
        /// directly. If the property holds null, passing the result to SetDisplaySettingsPosition
        /// or SetDisplaySettingsVersion throws NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSwitchDisplaySettings(object source)
        {
            return ((FenviDor.Components.Parts.SwitchPart.SwitchInfoDto)source).DisplaySettings;
        }
        /// <summary>
        /// The value must be a GraphicsPositionDto or null. A null stored here makes the later
        /// position setters fail on the object fetched by GetDisplaySettingsPosition.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDisplaySettingsPosition(object target, object value)
        {
            ((FenviDor.Components.Parts.DisplaySettingsWithConditionInfoDto)target).Position = (FenviDor.GraphicsDesign.GraphicsPositionDto)value;
        }
        /// <summary>
        /// Returns the stored position reference, so the position setters below edit it in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDisplaySettingsPosition(object source)
        {
            return ((FenviDor.Components.Parts.DisplaySettingsWithConditionInfoDto)source).Position;
        }
        /// <summary>
        /// The position setters cast their target to GraphicsPositionBaseDto, so they accept any
        /// object of that type or a derived one. No check ties Height to MinHeight or MaxHeight, so
        /// Height 50 with MinHeight 80 is stored exactly as given, in any call order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPositionHeight(object target, double value)
        {
            ((FenviDor.GraphicsDesign.GraphicsPositionBaseDto)target).Height = value;
        }
        /// <summary>
        /// Stored as given, with no comparison against Height or MaxHeight.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPositionMinHeight(object target, double value)
        {
            ((FenviDor.GraphicsDesign.GraphicsPositionBaseDto)target).MinHeight = value;
        }
        /// <summary>
        /// Stored as given, with no comparison against Height or MinHeight.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPositionMaxHeight(object target, double value)
        {
            ((FenviDor.GraphicsDesign.GraphicsPositionBaseDto)target).MaxHeight = value;
        }
        /// <summary>
        /// Width bounds, like the height bounds, are written independently of Width.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPositionMaxWidth(object target, double value)
        {
            ((FenviDor.GraphicsDesign.GraphicsPositionBaseDto)target).MaxWidth = value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPositionMinWidth(object target, double value)
        {
            ((FenviDor.GraphicsDesign.GraphicsPositionBaseDto)target).MinWidth = value;
        }
        /// <summary>
        /// Stored as given, with no clamping to MinWidth or MaxWidth.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPositionWidth(object target, double value)
        {
            ((FenviDor.GraphicsDesign.GraphicsPositionBaseDto)target).Width = value;
        }
        /// <summary>
        /// X and Y are plain doubles written with no bounds check, so negative values are kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPositionX(object target, double value)
        {
            ((FenviDor.GraphicsDesign.GraphicsPositionBaseDto)target).X = value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPositionY(object target, double value)
        {
            ((FenviDor.GraphicsDesign.GraphicsPositionBaseDto)target).Y = value;
        }
        /// <summary>
        /// Sets the version on the DisplaySettingsWithConditionInfoDto, not on the switch.
        /// SetSwitchVersion writes the switch's own version.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDisplaySettingsVersion(object target, int value)
        {
            ((FenviDor.Components.Parts.DisplaySettingsWithConditionInfoDto)target).Version = value;
        }
        /// <summary>
        /// The value must be a DisplaySettingsWithoutPositionDto or null. It goes into the Settings
        /// member, beside Position.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDisplaySettingsWithoutPosition(object target, object value)
        {
            ((FenviDor.Components.Parts.DisplaySettingsWithConditionInfoDto)target).Settings = (FenviDor.Components.Parts.DisplaySettingsWithoutPosition.DisplaySettingsWithoutPositionDto)value;
        }
        /// <summary>
        /// Returns Settings, the object SetDisplaySettingsConditionControl expects as its target.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDisplaySettingsWithoutPosition(object source)
        {
            return ((FenviDor.Components.Parts.DisplaySettingsWithConditionInfoDto)source).Settings;
        }
        /// <summary>
        /// The target here is the inner DisplaySettingsWithoutPositionDto from
        /// GetDisplaySettingsWithoutPosition. Passing the outer DisplaySettingsWithConditionInfoDto
        /// throws InvalidCastException unless that type derives from the inner one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDisplaySettingsConditionControl(object target, object value)
        {
            ((FenviDor.Components.Parts.DisplaySettingsWithoutPosition.DisplaySettingsWithoutPositionDto)target).ConditionControl = (FenviDor.Components.Common.Condition.ConditionControlDto)value;
        }
        /// <summary>
        /// Replaces the switch's graph-property object, which SetGraphId, SetGraphUseGraph and
        /// SetGraphVersion then edit.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSwitchGraphProperty(object target, object value)
        {
            ((FenviDor.Components.Parts.SwitchPart.SwitchInfoDto)target).GraphProperty = (FenviDor.Components.Parts.SwitchPart.GraphPropertyInfoDto)value;
        }
        /// <summary>
        /// Returns the stored GraphPropertyInfoDto reference for the SetGraph setters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSwitchGraphProperty(object source)
        {
            return ((FenviDor.Components.Parts.SwitchPart.SwitchInfoDto)source).GraphProperty;
        }
        /// <summary>
        /// No method in this file fetches a GraphStateInfoDto from the switch, so the caller
        /// supplies the state object. The value must be a string or null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGraphStateBorderColor(object target, object value)
        {
            ((FenviDor.Components.Parts.SwitchPart.GraphStateInfoDto)target).BorderColor = (string)value;
        }
        /// <summary>
        /// Replaces the state's fill object. GetGraphStateFill returns that same reference for the
        /// fill setters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGraphStateFill(object target, object value)
        {
            ((FenviDor.Components.Parts.SwitchPart.GraphStateInfoDto)target).Fill = (FenviDor.Components.Graphicses.GraphicsFillDto)value;
        }
        /// <summary>
        /// The fill setters below cast their target to GraphicsFillDto, so they take this result
        /// directly. A null here makes them throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGraphStateFill(object source)
        {
            return ((FenviDor.Components.Parts.SwitchPart.GraphStateInfoDto)source).Fill;
        }
        /// <summary>
        /// Colour is stored as a string with no parsing or validation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFillBackgroundColor(object target, object value)
        {
            ((FenviDor.Components.Graphicses.GraphicsFillDto)target).BackgroundFillColor = (string)value;
        }
        /// <summary>
        /// The URI is kept as a plain string and is not checked or resolved here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFillTextureUri(object target, object value)
        {
            ((FenviDor.Components.Graphicses.GraphicsFillDto)target).TextureUri = (string)value;
        }
        /// <summary>
        /// Writes UseFill only. BackgroundFillColor and TextureUri keep their values whatever this
        /// flag says.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFillUseFill(object target, bool value)
        {
            ((FenviDor.Components.Graphicses.GraphicsFillDto)target).UseFill = value;
        }
        /// <summary>
        /// Shadow colour is a string, stored unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGraphStateShadowColor(object target, object value)
        {
            ((FenviDor.Components.Parts.SwitchPart.GraphStateInfoDto)target).ShadowColor = (string)value;
        }
        /// <summary>
        /// Shadow offsets are strings, so the value must be a string. A boxed 2.0 throws
        /// InvalidCastException, while "2" is stored as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGraphStateShadowOffsetX(object target, object value)
        {
            ((FenviDor.Components.Parts.SwitchPart.GraphStateInfoDto)target).ShadowOffsetX = (string)value;
        }
        /// <summary>
        /// Same string-only rule as ShadowOffsetX.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGraphStateShadowOffsetY(object target, object value)
        {
            ((FenviDor.Components.Parts.SwitchPart.GraphStateInfoDto)target).ShadowOffsetY = (string)value;
        }
        /// <summary>
        /// Index is a plain int with no range check, so negative values are stored too.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGraphStateIndex(object target, int value)
        {
            ((FenviDor.Components.Parts.SwitchPart.GraphStateInfoDto)target).Index = value;
        }
        /// <summary>
        /// Returns the result of calling MacroManager() on an HmiServiceContainer, typed as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ExtractValue(object source)
        {
            // MacroManager() runs on every call, and nothing is cached here.
            return ((BuildServices.HmiServiceContainer)source).MacroManager();
        }
        /// <summary>
        /// Reads through IReadonlyGraphLibraryService, so any implementation works, and the id is
        /// passed to Exists unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GraphLibraryExists(object source, System.Guid id)
        {
            return ((FenviDor.Hmi.GraphLibrary.IReadonlyGraphLibraryService)source).Exists(id);
        }
        /// <summary>
        /// Writes the graph Guid only. UseGraph and Version have their own setters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGraphId(object target, System.Guid value)
        {
            ((FenviDor.Components.Parts.SwitchPart.GraphPropertyInfoDto)target).Id = value;
        }
        /// <summary>
        /// Writes UseGraph independently of Id, so a graph id can be stored while UseGraph is
        /// false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGraphUseGraph(object target, bool value)
        {
            ((FenviDor.Components.Parts.SwitchPart.GraphPropertyInfoDto)target).UseGraph = value;
        }
        /// <summary>
        /// Version on the graph property, separate from the switch and display-settings versions.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGraphVersion(object target, int value)
        {
            ((FenviDor.Components.Parts.SwitchPart.GraphPropertyInfoDto)target).Version = value;
        }
        /// <summary>
        /// Version on the switch itself. Nested DTOs carry their own Version members, set through
        /// their own setters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSwitchVersion(object target, int value)
        {
            ((FenviDor.Components.Parts.SwitchPart.SwitchInfoDto)target).Version = value;
        }
        /// <summary>
        /// Replaces the switch's dynamic-graph object. GetSwitchDynamicGraphInfo returns that
        /// reference for the setters below.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSwitchDynamicGraphInfo(object target, object value)
        {
            ((FenviDor.Components.Parts.SwitchPart.SwitchInfoDto)target).DynamicGraphInfo = (FenviDor.Components.Graphicses.DynamicGraphInfoDto)value;
        }
        /// <summary>
        /// A null result makes SetDynamicGraphComponentType and SetDynamicGraphControlAddress
        /// throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSwitchDynamicGraphInfo(object source)
        {
            return ((FenviDor.Components.Parts.SwitchPart.SwitchInfoDto)source).DynamicGraphInfo;
        }
        /// <summary>
        /// The enum is passed through as is, so no mapping happens here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDynamicGraphComponentType(object target, FenviDor.Components.ComponentTypeDto value)
        {
            ((FenviDor.Components.Graphicses.DynamicGraphInfoDto)target).ComponentType = value;
        }
        /// <summary>
        /// Returns what AddressInfoDto.GetBitAddress() gives, as object, ready for
        /// SetDynamicGraphControlAddress.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateBitAddress()
        {
            return FenviDor.Models.HMI.AddressInfoDto.GetBitAddress();
        }
        /// <summary>
        /// The value must be an AddressInfoDto or null. CreateBitAddress supplies one of the right
        /// type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDynamicGraphControlAddress(object target, object value)
        {
            ((FenviDor.Components.Graphicses.DynamicGraphInfoDto)target).ControlAddress = (FenviDor.Models.HMI.AddressInfoDto)value;
        }
        /// <summary>
        /// The value must be an IndicatorDto or null. No indicator members are set in this file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSwitchIndicator(object target, object value)
        {
            ((FenviDor.Components.Parts.SwitchPart.SwitchInfoDto)target).Indicator = (FenviDor.Components.Parts.Indicator.IndicatorDto)value;
        }
        /// <summary>
        /// Replaces the switch's TagDto, which GetSwitchTag returns for the tag setters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSwitchTag(object target, object value)
        {
            ((FenviDor.Components.Parts.SwitchPart.SwitchInfoDto)target).Tag = (FenviDor.Components.Parts.Tag.TagDto)value;
        }
        /// <summary>
        /// Returns the stored tag reference, so the SetTag setters edit the switch's tag in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSwitchTag(object source)
        {
            return ((FenviDor.Components.Parts.SwitchPart.SwitchInfoDto)source).Tag;
        }
        /// <summary>
        /// The value must be an AnimationDto or null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTagAnimation(object target, object value)
        {
            ((FenviDor.Components.Parts.Tag.TagDto)target).Animation = (FenviDor.Components.Parts.Animation.AnimationDto)value;
        }
        /// <summary>
        /// Tag-level alignment. TagStatusLanguageDto has its own alignment, margin and version,
        /// written by the SetTagStatus setters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTagHorizontalAlignment(object target, FenviDor.Components.Text.HorizontalAlignmentDto value)
        {
            ((FenviDor.Components.Parts.Tag.TagDto)target).HorizontalAlignment = value;
        }
        /// <summary>
        /// Writes IsDecisionTagOverflow only.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTagDecisionOverflow(object target, bool value)
        {
            ((FenviDor.Components.Parts.Tag.TagDto)target).IsDecisionTagOverflow = value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTagLanguageIndependent(object target, bool value)
        {
            ((FenviDor.Components.Parts.Tag.TagDto)target).IsLanguageIndependent = value;
        }
        /// <summary>
        /// The value must be a ThicknessDto or null. SetTagStatusMargin uses the same type at the
        /// status level.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTagMargin(object target, object value)
        {
            ((FenviDor.Components.Parts.Tag.TagDto)target).Margin = (FenviDor.Components.Text.ThicknessDto)value;
        }
        /// <summary>
        /// The target is a TagStatusLanguageDto, which no method in this file fetches, so the
        /// caller supplies it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTagStatusHorizontalAlignment(object target, FenviDor.Components.Text.HorizontalAlignmentDto value)
        {
            ((FenviDor.Components.Parts.Tag.TagStatusLanguageDto)target).HorizontalAlignment = value;
        }
        /// <summary>
        /// LanguageId is stored as given, with no lookup or range check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTagStatusLanguageId(object target, int value)
        {
            ((FenviDor.Components.Parts.Tag.TagStatusLanguageDto)target).LanguageId = value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTagStatusMargin(object target, object value)
        {
            ((FenviDor.Components.Parts.Tag.TagStatusLanguageDto)target).Margin = (FenviDor.Components.Text.ThicknessDto)value;
        }
        /// <summary>
        /// The text must be a string or null and is stored unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTagStatusText(object target, object value)
        {
            ((FenviDor.Components.Parts.Tag.TagStatusLanguageDto)target).Text = (string)value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTagStatusVerticalAlignment(object target, FenviDor.Components.Text.VerticalAlignmentDto value)
        {
            ((FenviDor.Components.Parts.Tag.TagStatusLanguageDto)target).VerticalAlignment = value;
        }
        /// <summary>
        /// Replaces the status entry's font-style object. GetTagStatusFontStyle returns it for
        /// SetFontStyleFont.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTagStatusFontStyle(object target, object value)
        {
            ((FenviDor.Components.Parts.Tag.TagStatusLanguageDto)target).FontStyleInfo = (FenviDor.Font.NewFontWithFontStyleDto)value;
        }
        /// <summary>
        /// The chain runs from this result, through GetFontStyleFont, to GetFontAdvanced. Each step
        /// passes its result to the next level's setters, and a null at any step makes the
        /// following call throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTagStatusFontStyle(object source)
        {
            return ((FenviDor.Components.Parts.Tag.TagStatusLanguageDto)source).FontStyleInfo;
        }
        /// <summary>
        /// The value must be a NewFontDto or null. The font setters below edit the object fetched
        /// by GetFontStyleFont.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFontStyleFont(object target, object value)
        {
            ((FenviDor.Font.NewFontWithFontStyleDto)target).Font = (FenviDor.Font.NewFontDto)value;
        }
        /// <summary>
        /// Returns the stored NewFontDto reference for the SetFont setters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFontStyleFont(object source)
        {
            return ((FenviDor.Font.NewFontWithFontStyleDto)source).Font;
        }
        /// <summary>
        /// Replaces the font's advanced-settings object. GetFontAdvanced returns it for
        /// SetFontHorizontalScaling.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFontAdvanced(object target, object value)
        {
            ((FenviDor.Font.NewFontDto)target).Advanced = (FenviDor.Font.NewFontAdvancedSettingsDto)value;
        }
        /// <summary>
        /// The result must be non-null before it goes to SetFontHorizontalScaling.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFontAdvanced(object source)
        {
            return ((FenviDor.Font.NewFontDto)source).Advanced;
        }
        /// <summary>
        /// HorizontalScaling is an int with no range check, so any int is stored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFontHorizontalScaling(object target, int value)
        {
            ((FenviDor.Font.NewFontAdvancedSettingsDto)target).HorizontalScaling = value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFontAlignment(object target, FenviDor.Models.HMI.FontAlignmentDto value)
        {
            ((FenviDor.Font.NewFontDto)target).Alignment = value;
        }
        /// <summary>
        /// Colour and name are strings stored without validation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFontColor(object target, object value)
        {
            ((FenviDor.Font.NewFontDto)target).FontColor = (string)value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFontName(object target, object value)
        {
            ((FenviDor.Font.NewFontDto)target).FontName = (string)value;
        }
        /// <summary>
        /// FontSize is a double with no bounds, so zero or negative values are kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFontSize(object target, double value)
        {
            ((FenviDor.Font.NewFontDto)target).FontSize = value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFontType(object target, FenviDor.Models.HMI.FontTypeDto value)
        {
            ((FenviDor.Font.NewFontDto)target).FontType = value;
        }
        /// <summary>
        /// The font's own version, separate from the tag-status version.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFontVersion(object target, int value)
        {
            ((FenviDor.Font.NewFontDto)target).Version = value;
        }
        /// <summary>
        /// Version on the TagStatusLanguageDto, not on the TagDto.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTagStatusVersion(object target, int value)
        {
            ((FenviDor.Components.Parts.Tag.TagStatusLanguageDto)target).Version = value;
        }
        /// <summary>
        /// Writes the tag's UsingType enum unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTagUsingType(object target, FenviDor.Components.Text.TextUsingTypeDto value)
        {
            ((FenviDor.Components.Parts.Tag.TagDto)target).UsingType = value;
        }
        /// <summary>
        /// Tag-level vertical alignment. SetTagStatusVerticalAlignment writes the status-level one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTagVerticalAlignment(object target, FenviDor.Components.Text.VerticalAlignmentDto value)
        {
            ((FenviDor.Components.Parts.Tag.TagDto)target).VerticalAlignment = value;
        }
    }
}

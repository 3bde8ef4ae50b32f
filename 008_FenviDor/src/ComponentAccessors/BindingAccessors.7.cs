/*
 * Bridges an HMI control-settings model, a switch component's DTO tree and two services through
 * one-line accessors that take their instance as object and cast it to one concrete type or
 * interface. The control-settings getters read from ControlSettingsPropertyModel and the matching
 * setters write into ControlSettingsPropertyInfoDto, so a caller moves each value from model to
 * DTO by pairing a Get with a Set. For the switch DTO, getters return nested parts (display
 * settings, position, graph fill, tag font, advanced font settings) as object, so that further
 * setters can fill those parts. Every accessor is marked NoInlining, so the JIT keeps each as a
 * separate call. A wrong runtime type for an instance or an object-typed value throws
 * InvalidCastException, and a null instance throws NullReferenceException.
 */
using System;
using System.Runtime.CompilerServices;

namespace ComponentAccessors
{
    internal static partial class BindingAccessors
    {
        /// <summary>
        /// Reads from the HMI model, not the DTO; the matching writer is SetWaitingTime2, which
        /// targets ControlSettingsPropertyInfoDto. The result is typed uint, so a value such as 500
        /// reaches the caller unchanged and without boxing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint GetWaitingTime(object source)
        {
            // The cast accepts ControlSettingsPropertyModel or a derived type; any other object,
            // including the DTO passed by mistake, throws InvalidCastException before the property
            // is read.
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)source).WaitingTime;
        }

        /// <summary>
        /// Because the parameter is uint, the value written is always in the range 0 to
        /// uint.MaxValue, and no conversion happens between the model getter and this setter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetWaitingTime2(object target, uint value)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)target).WaitingTime = value;
        }

        /// <summary>
        /// Only a setter exists for IsRecordOperation here, so the bool has to come from somewhere
        /// other than the model getters in this class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIsRecordOperation2(object target, bool value)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)target).IsRecordOperation = value;
        }

        /// <summary>
        /// A null value passes the cast to TitleSettingInfoDto and is stored as null. An object of
        /// another type throws before the DTO is touched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetOperationMsg(object target, object value)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)target).OperationMsg = (FenviDor.Models.HMI.TitleSettingInfoDto)value;
        }

        /// <summary>
        /// Same model-to-DTO pairing as GetWaitingTime, with SetMinInterval as the matching writer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint GetMinInterval(object source)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)source).MinInterval;
        }

        /// <summary>
        /// No check is made here that MinInterval relates in any way to WaitingTime; each value is
        /// written on its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMinInterval(object target, uint value)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)target).MinInterval = value;
        }

        /// <summary>
        /// Guid is a struct, so the caller receives a copy that is not affected by later changes to
        /// the model.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetTriggerMacroBefore(object source)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)source).TriggerMacroBefore;
        }

        /// <summary>
        /// Stores the Guid with no check that it refers to anything; the only existence check in
        /// this class is HasGraph, which asks the graph library.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTriggerMacroBefore(object target, Guid value)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)target).TriggerMacroBefore = value;
        }

        /// <summary>
        /// Mirrors the Before pair for the macro that runs after the operation, read from the model
        /// as a Guid copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetTriggerMacroAfter(object source)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)source).TriggerMacroAfter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTriggerMacroAfter(object target, Guid value)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)target).TriggerMacroAfter = value;
        }

        /// <summary>
        /// The flag and the macro Guid are separate values. Copying only the flag can leave the DTO
        /// with, for example, IsTriggerMacroBefore true next to whatever TriggerMacroBefore id it
        /// already held.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsTriggerMacroBefore(object source)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)source).IsTriggerMacroBefore;
        }

        /// <summary>
        /// Writes the flag alone; the matching Guid is set through SetTriggerMacroBefore.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIsTriggerMacroBefore(object target, bool value)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)target).IsTriggerMacroBefore = value;
        }

        /// <summary>
        /// Same as the Before flag, read from the model for the After side.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsTriggerMacroAfter(object source)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)source).IsTriggerMacroAfter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIsTriggerMacroAfter(object target, bool value)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)target).IsTriggerMacroAfter = value;
        }

        /// <summary>
        /// The bit-address notice flags for before and after are copied independently, so each
        /// needs its own Get/Set pair.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsNoticeBitAddressBefore(object source)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)source).IsNoticeBitAddressBefore;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIsNoticeBitAddressBefore(object target, bool value)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)target).IsNoticeBitAddressBefore = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsNoticeBitAddressAfter(object source)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)source).IsNoticeBitAddressAfter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIsNoticeBitAddressAfter(object target, bool value)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)target).IsNoticeBitAddressAfter = value;
        }

        /// <summary>
        /// The word-address notice flags follow the same pattern as the bit-address pair above.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsNoticeWordAddressBefore(object source)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)source).IsNoticeWordAddressBefore;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIsNoticeWordAddressBefore(object target, bool value)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)target).IsNoticeWordAddressBefore = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsNoticeWordAddressAfter(object source)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)source).IsNoticeWordAddressAfter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIsNoticeWordAddressAfter(object target, bool value)
        {
            ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)target).IsNoticeWordAddressAfter = value;
        }

        /// <summary>
        /// Replaces the switch's display-settings object; the value must be a
        /// DisplaySettingsWithConditionInfoDto, a derived type, or null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSwitchDisplaySettings(object target, object value)
        {
            ((FenviDor.Components.Parts.SwitchPart.SwitchInfoDto)target).DisplaySettings = (FenviDor.Components.Parts.DisplaySettingsWithConditionInfoDto)value;
        }

        /// <summary>
        /// Returns the nested display settings as object, so the caller can hand them to
        /// SetDisplayPosition, SetDisplayVersion, SetDisplaySettings or GetDisplaySettings3, which
        /// cast them back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSwitchDisplaySettings(object source)
        {
            // When DisplaySettings is null, null is returned, and any setter then called on it
            // throws NullReferenceException.
            return ((FenviDor.Components.Parts.SwitchPart.SwitchInfoDto)source).DisplaySettings;
        }

        /// <summary>
        /// The value is cast to GraphicsPositionDto, while the size and coordinate setters below
        /// cast their target to GraphicsPositionBaseDto. The object from GetDisplayPosition works
        /// with them only if its runtime type is, or derives from, GraphicsPositionBaseDto.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDisplayPosition(object target, object value)
        {
            ((FenviDor.Components.Parts.DisplaySettingsWithConditionInfoDto)target).Position = (FenviDor.GraphicsDesign.GraphicsPositionDto)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDisplayPosition(object source)
        {
            return ((FenviDor.Components.Parts.DisplaySettingsWithConditionInfoDto)source).Position;
        }

        /// <summary>
        /// No check here keeps MinHeight ≤ Height ≤ MaxHeight. Each of the six size setters writes
        /// one double, so the caller decides the values and their order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPositionHeight(object target, double value)
        {
            ((FenviDor.GraphicsDesign.GraphicsPositionBaseDto)target).Height = value;
        }

        /// <summary>
        /// Writes only the lower height bound; Height and MaxHeight keep what they held.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPositionMinHeight(object target, double value)
        {
            ((FenviDor.GraphicsDesign.GraphicsPositionBaseDto)target).MinHeight = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPositionMaxHeight(object target, double value)
        {
            ((FenviDor.GraphicsDesign.GraphicsPositionBaseDto)target).MaxHeight = value;
        }

        /// <summary>
        /// The width bounds mirror the height bounds: MaxWidth, MinWidth and Width are each written
        /// by a separate call.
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPositionWidth(object target, double value)
        {
            ((FenviDor.GraphicsDesign.GraphicsPositionBaseDto)target).Width = value;
        }

        /// <summary>
        /// X and Y are written separately; setting only X leaves Y at its previous value.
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
        /// Writes Version verbatim as an int; separate version setters exist here for display
        /// settings, graph property, switch, font and tag status language.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDisplayVersion(object target, int value)
        {
            ((FenviDor.Components.Parts.DisplaySettingsWithConditionInfoDto)target).Version = value;
        }

        /// <summary>
        /// The value must be a DisplaySettingsWithoutPositionDto or null; GetDisplaySettings3 reads
        /// the same Settings property back as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDisplaySettings(object target, object value)
        {
            ((FenviDor.Components.Parts.DisplaySettingsWithConditionInfoDto)target).Settings = (FenviDor.Components.Parts.DisplaySettingsWithoutPosition.DisplaySettingsWithoutPositionDto)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDisplaySettings3(object source)
        {
            return ((FenviDor.Components.Parts.DisplaySettingsWithConditionInfoDto)source).Settings;
        }

        /// <summary>
        /// Targets the object held in Settings, so the caller first gets it through
        /// GetDisplaySettings3 and then sets ConditionControl on it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetConditionControl(object target, object value)
        {
            ((FenviDor.Components.Parts.DisplaySettingsWithoutPosition.DisplaySettingsWithoutPositionDto)target).ConditionControl = (FenviDor.Components.Common.Condition.ConditionControlDto)value;
        }

        /// <summary>
        /// Replaces the switch's graph property with a GraphPropertyInfoDto or null; the id, use
        /// flag and version are set on it through SetGraphId, SetGraphUseGraph and SetGraphVersion.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGraphProperty(object target, object value)
        {
            ((FenviDor.Components.Parts.SwitchPart.SwitchInfoDto)target).GraphProperty = (FenviDor.Components.Parts.SwitchPart.GraphPropertyInfoDto)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGraphProperty(object source)
        {
            return ((FenviDor.Components.Parts.SwitchPart.SwitchInfoDto)source).GraphProperty;
        }

        /// <summary>
        /// Colors arrive as object and are cast to string. A non-string throws
        /// InvalidCastException, and null is stored as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGraphBorderColor(object target, object value)
        {
            ((FenviDor.Components.Parts.SwitchPart.GraphStateInfoDto)target).BorderColor = (string)value;
        }

        /// <summary>
        /// Replaces the fill of a graph state. GetGraphFill returns it as object for the three fill
        /// setters that follow.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGraphFill(object target, object value)
        {
            ((FenviDor.Components.Parts.SwitchPart.GraphStateInfoDto)target).Fill = (FenviDor.Components.Graphicses.GraphicsFillDto)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGraphFill(object source)
        {
            return ((FenviDor.Components.Parts.SwitchPart.GraphStateInfoDto)source).Fill;
        }

        /// <summary>
        /// The fill setters cast their target to GraphicsFillDto, so they accept the object from
        /// GetGraphFill only if it has that type or a derived one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFillBackgroundColor(object target, object value)
        {
            ((FenviDor.Components.Graphicses.GraphicsFillDto)target).BackgroundFillColor = (string)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFillTextureUri(object target, object value)
        {
            ((FenviDor.Components.Graphicses.GraphicsFillDto)target).TextureUri = (string)value;
        }

        /// <summary>
        /// UseFill is written on its own; the background color and texture set above stay as they
        /// were whatever this flag holds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFillUseFill(object target, bool value)
        {
            ((FenviDor.Components.Graphicses.GraphicsFillDto)target).UseFill = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGraphShadowColor(object target, object value)
        {
            ((FenviDor.Components.Parts.SwitchPart.GraphStateInfoDto)target).ShadowColor = (string)value;
        }

        /// <summary>
        /// Shadow offsets are string-typed, so a number boxed as object fails the cast; it has to
        /// be passed as text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGraphShadowOffsetX(object target, object value)
        {
            ((FenviDor.Components.Parts.SwitchPart.GraphStateInfoDto)target).ShadowOffsetX = (string)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGraphShadowOffsetY(object target, object value)
        {
            ((FenviDor.Components.Parts.SwitchPart.GraphStateInfoDto)target).ShadowOffsetY = (string)value;
        }

        /// <summary>
        /// Index is written verbatim, with no range check in this accessor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGraphIndex(object target, int value)
        {
            ((FenviDor.Components.Parts.SwitchPart.GraphStateInfoDto)target).Index = value;
        }

        /// <summary>
        /// The instance must be a DeviceHosting.StudioServiceContainer. Whatever
        /// GetHmiSettingsService returns is passed back as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object UnwrapObject(object source)
        {
            return ((DeviceHosting.StudioServiceContainer)source).GetHmiSettingsService();
        }

        /// <summary>
        /// Calls Exists on the graph library service with the given Guid and returns its answer
        /// unchanged; nothing is written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HasGraph(object source, Guid value)
        {
            // The cast is to an interface, so any implementation of IReadonlyGraphLibraryService
            // is accepted as the source.
            return ((FenviDor.Hmi.GraphLibrary.IReadonlyGraphLibraryService)source).Exists(value);
        }

        /// <summary>
        /// Stores the id with no check; HasGraph is the accessor here that asks the library whether
        /// an id exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGraphId(object target, Guid value)
        {
            ((FenviDor.Components.Parts.SwitchPart.GraphPropertyInfoDto)target).Id = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGraphUseGraph(object target, bool value)
        {
            ((FenviDor.Components.Parts.SwitchPart.GraphPropertyInfoDto)target).UseGraph = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGraphVersion(object target, int value)
        {
            ((FenviDor.Components.Parts.SwitchPart.GraphPropertyInfoDto)target).Version = value;
        }

        /// <summary>
        /// Writes the version on the switch itself, separate from the versions of its display
        /// settings and graph property.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSwitchVersion(object target, int value)
        {
            ((FenviDor.Components.Parts.SwitchPart.SwitchInfoDto)target).Version = value;
        }

        /// <summary>
        /// Replaces the switch's dynamic-graph info. GetSwitchDynamicGraphInfo returns it as object
        /// for SetDynamicGraphComponentType and SetDynamicGraphControlAddress.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSwitchDynamicGraphInfo(object target, object value)
        {
            ((FenviDor.Components.Parts.SwitchPart.SwitchInfoDto)target).DynamicGraphInfo = (FenviDor.Components.Graphicses.DynamicGraphInfoDto)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSwitchDynamicGraphInfo(object source)
        {
            return ((FenviDor.Components.Parts.SwitchPart.SwitchInfoDto)source).DynamicGraphInfo;
        }

        /// <summary>
        /// The value arrives typed as ComponentTypeDto, so only the target needs a cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDynamicGraphComponentType(object target, FenviDor.Components.ComponentTypeDto value)
        {
            ((FenviDor.Components.Graphicses.DynamicGraphInfoDto)target).ComponentType = value;
        }

        /// <summary>
        /// Takes no instance and calls the static AddressInfoDto.GetBitAddress, returning the
        /// result as object. SetDynamicGraphControlAddress accepts that result only if it is an
        /// AddressInfoDto.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBitAddressInfo()
        {
            return FenviDor.Models.HMI.AddressInfoDto.GetBitAddress();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDynamicGraphControlAddress(object target, object value)
        {
            ((FenviDor.Components.Graphicses.DynamicGraphInfoDto)target).ControlAddress = (FenviDor.Models.HMI.AddressInfoDto)value;
        }

        /// <summary>
        /// Replaces the switch's indicator with an IndicatorDto or null; this class has no setters
        /// for the indicator's own fields.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSwitchIndicator(object target, object value)
        {
            ((FenviDor.Components.Parts.SwitchPart.SwitchInfoDto)target).Indicator = (FenviDor.Components.Parts.Indicator.IndicatorDto)value;
        }

        /// <summary>
        /// Replaces the switch's tag. GetSwitchTag returns it as object for the tag setters that
        /// follow.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSwitchTag(object target, object value)
        {
            ((FenviDor.Components.Parts.SwitchPart.SwitchInfoDto)target).Tag = (FenviDor.Components.Parts.Tag.TagDto)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSwitchTag(object source)
        {
            return ((FenviDor.Components.Parts.SwitchPart.SwitchInfoDto)source).Tag;
        }

        /// <summary>
        /// The tag setters cast their target to TagDto, so they work on the object from
        /// GetSwitchTag only if it has that type or a derived one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTagAnimation(object target, object value)
        {
            ((FenviDor.Components.Parts.Tag.TagDto)target).Animation = (FenviDor.Components.Parts.Animation.AnimationDto)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTagHorizontalAlignment(object target, FenviDor.Components.Text.HorizontalAlignmentDto value)
        {
            ((FenviDor.Components.Parts.Tag.TagDto)target).HorizontalAlignment = value;
        }

        /// <summary>
        /// The accessor name omits "Tag", but it writes the property IsDecisionTagOverflow.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTagIsDecisionOverflow(object target, bool value)
        {
            ((FenviDor.Components.Parts.Tag.TagDto)target).IsDecisionTagOverflow = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTagIsLanguageIndependent(object target, bool value)
        {
            ((FenviDor.Components.Parts.Tag.TagDto)target).IsLanguageIndependent = value;
        }

        /// <summary>
        /// The margin value must be a ThicknessDto or null; SetTagStatusMargin writes the same kind
        /// of value on the status-language object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTagMargin(object target, object value)
        {
            ((FenviDor.Components.Parts.Tag.TagDto)target).Margin = (FenviDor.Components.Text.ThicknessDto)value;
        }

        /// <summary>
        /// The tag-status setters cast their target to TagStatusLanguageDto, not TagDto, so each
        /// status-language object is filled through its own set of calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTagStatusHorizontalAlignment(object target, FenviDor.Components.Text.HorizontalAlignmentDto value)
        {
            ((FenviDor.Components.Parts.Tag.TagStatusLanguageDto)target).HorizontalAlignment = value;
        }

        /// <summary>
        /// LanguageId is written as given, with no check that such a language exists.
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
        /// Font data is reached as a chain: GetTagStatusFontStyle, then GetFontStyleFont, then
        /// GetFontAdvanced. Each step returns object for the next accessor to cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTagStatusFontStyle(object target, object value)
        {
            ((FenviDor.Components.Parts.Tag.TagStatusLanguageDto)target).FontStyleInfo = (FenviDor.Font.NewFontWithFontStyleDto)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTagStatusFontStyle(object source)
        {
            // When FontStyleInfo is null, null is returned, and GetFontStyleFont on it throws
            // NullReferenceException.
            return ((FenviDor.Components.Parts.Tag.TagStatusLanguageDto)source).FontStyleInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFontStyleFont(object target, object value)
        {
            ((FenviDor.Font.NewFontWithFontStyleDto)target).Font = (FenviDor.Font.NewFontDto)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFontStyleFont(object source)
        {
            return ((FenviDor.Font.NewFontWithFontStyleDto)source).Font;
        }

        /// <summary>
        /// Replaces the advanced settings object. GetFontAdvanced returns it as object for
        /// SetFontAdvancedHorizontalScaling.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFontAdvanced(object target, object value)
        {
            ((FenviDor.Font.NewFontDto)target).Advanced = (FenviDor.Font.NewFontAdvancedSettingsDto)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFontAdvanced(object source)
        {
            return ((FenviDor.Font.NewFontDto)source).Advanced;
        }

        /// <summary>
        /// HorizontalScaling is an int written verbatim, with no range check in this accessor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFontAdvancedHorizontalScaling(object target, int value)
        {
            ((FenviDor.Font.NewFontAdvancedSettingsDto)target).HorizontalScaling = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFontAlignment(object target, FenviDor.Models.HMI.FontAlignmentDto value)
        {
            ((FenviDor.Font.NewFontDto)target).Alignment = value;
        }

        /// <summary>
        /// Font color and name are cast from object to string, so only strings or null are
        /// accepted.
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
        /// FontSize is a double written as given; no lower or upper bound is applied here.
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
        /// Versions the font object itself, separate from SetTagStatusVersion on the
        /// status-language object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFontVersion(object target, int value)
        {
            ((FenviDor.Font.NewFontDto)target).Version = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTagStatusVersion(object target, int value)
        {
            ((FenviDor.Components.Parts.Tag.TagStatusLanguageDto)target).Version = value;
        }

        /// <summary>
        /// UsingType and the two alignments are typed parameters, so only the target is cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTagUsingType(object target, FenviDor.Components.Text.TextUsingTypeDto value)
        {
            ((FenviDor.Components.Parts.Tag.TagDto)target).UsingType = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTagVerticalAlignment(object target, FenviDor.Components.Text.VerticalAlignmentDto value)
        {
            ((FenviDor.Components.Parts.Tag.TagDto)target).VerticalAlignment = value;
        }

        /// <summary>
        /// Replaces the switch's settings with a SwitchSettingsDto or null, taken from the
        /// SwitchNew namespace.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSwitchSettings(object target, object value)
        {
            ((FenviDor.Components.Parts.SwitchPart.SwitchInfoDto)target).SwitchSettings = (FenviDor.Components.Parts.SwitchNew.SwitchSettingsDto)value;
        }
    }
}

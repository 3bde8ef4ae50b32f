/*
 * Provides thin typed accessors so that code holding only object references can read and change
 * the settings of a numeric/character component model during a build. Each method casts its
 * arguments to the concrete model, settings or service type, then returns one member, sets one
 * member, or forwards to one helper. A mismatched type throws InvalidCastException, and a null
 * argument whose member is read throws NullReferenceException. The getters chain together: the
 * model yields char settings, normal data, keyboard data, control settings, communication settings
 * and dynamic graph data, and each of these yields nested values. A build context yields the
 * service container, which hands out the individual services; the methods here keep no state of
 * their own.
 */
namespace ComponentAccessors {
    using BuildContexts;
    using BuildServices;
    using ConditionControlBuilding;
    using ConditionControlHelpers;
    using ConditionControls;
    using ConfigRules;
    using ControlOperations;
    using DynamicGraphMapping;
    using Torvoto;
    using Torvoto.Services;
    using FenviDor.Build;
    using FenviDor.Build.Common.Structs;
    using FenviDor.GraphicsDesign;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Components.Parts.NumericCharPart;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Components;
    using FenviDor.Hmi.Models.Components.Common.BrowserMode;
    using FenviDor.Hmi.Models.Components.Common.Keyboard;
    using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraphNew;
    using FenviDor.Hmi.Models.Components.Parts.CommunicationSettingNew;
    using FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew;
    using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
    using FenviDor.Hmi.Models.Components.Parts.NumericCharPart;
    using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.CharSet;
    using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet;
    using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData;
    using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet;
    using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.SubMicro;
    using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
    using FenviDor.Locating;
    using GraphicsLayout;
    using KeyboardInterop;
    using LocationState;
    using Macros;
    using Notifications;
    using ModelExtensions = FenviDor.Build.ModelExtensions;
    using NumericKeyBoardLayout;
    using SwitchGraphShadow;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using Size = System.Windows.Size;

    internal static partial class ComponentConverter {
        /// <summary>
        /// Forwards the position and vector to PositionExtensions.GetBoundsOffset and returns its
        /// result as object; nothing is cast here, so any type check on the position is left to
        /// that helper.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ApplyVectorOffset(object position, Vector offset) {
            return PositionExtensions.GetBoundsOffset(position, offset);
        }

        /// <summary>获取字符设定的信息。</summary>
        /// <param name="model">数值条模型。</param>
        /// <returns>字符设定的信息。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCharSettingData(object model) {
            // The char settings returned here are the argument that GetBrowseMode,
            // GetTotalRowCount and GetShowRowCount cast back to NumericCharCharSettingData.
            return ((NumericCharModel)model).CharSettingData;
        }

        /// <summary>获取滚动条的设定信息。</summary>
        /// <param name="charSetting">字符设定的信息。</param>
        /// <returns>滚动条设定信息。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBrowseMode(object charSetting) {
            // The browse-mode data returned here is what GetUseScrollBar and GetScrollBarWidth
            // expect as their argument.
            return ((NumericCharCharSettingData)charSetting).BrowseMode;
        }

        /// <summary>检测滚动条设定信息中是否要使用滚动条显示处理。</summary>
        /// <param name="browseMode">滚动条设定信息。</param>
        /// <returns>真则滚动条显示处理。假则非滚动条显示处理。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetUseScrollBar(object browseMode) {
            return ((BrowseModeData)browseMode).UseScrollBar;
        }

        /// <summary>获取所有行数。</summary>
        /// <param name="charSetting">字符设定的信息。</param>
        /// <returns>所有行数。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetTotalRowCount(object charSetting) {
            // Returned exactly as stored on the char settings, with no lower bound applied here.
            return ((NumericCharCharSettingData)charSetting).TotalRowCount;
        }

        /// <summary>获取显示的行数。</summary>
        /// <param name="charSetting">字符设定的信息。</param>
        /// <returns>显示的行数。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetShowRowCount(object charSetting) {
            // Passed through unchanged; nothing here clamps it against the value from
            // GetTotalRowCount, so any caller that relies on the two being related must compare
            // them itself.
            return ((NumericCharCharSettingData)charSetting).ShowRowCount;
        }

        /// <summary>获取滚动条的宽度。</summary>
        /// <param name="browseMode">滚动条设定信息。</param>
        /// <returns>滚动条的宽度。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetScrollBarWidth(object browseMode) {
            // The width is returned as the stored int, with no range check.
            return ((BrowseModeData)browseMode).ScrollBarWidth;
        }

        /// <summary>获取 16 位整数式。</summary>
        /// <param name="value">整数值。</param>
        /// <returns>16 位整数式。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static short ConvertToInt16(int value) {
            // Convert.ToInt16 checks the range instead of truncating: 300 converts to 300, while
            // 40000 or -40000 throws OverflowException because a short holds only -32768 to 32767.
            return Convert.ToInt16(value);
        }

        /// <summary>获取 32 位整数式。</summary>
        /// <param name="value">整数值。</param>
        /// <returns>32 位整数式。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ConvertToUInt32(int value) {
            // Convert.ToUInt32 rejects negative input with OverflowException, so -1 throws instead
            // of wrapping to 4294967295; values from 0 to 2147483647 convert unchanged.
            return Convert.ToUInt32(value);
        }

        /// <summary>
        /// Hands both arguments, uncast and in the same order, to ResolveId and returns the uint it
        /// produces.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint CombineToUInt(object first, object second) {
            return ResolveId(first, second);
        }

        /// <summary>
        /// The cast is to GraphicBaseModel, so any graphic that derives from that base is accepted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetGraphicUniqueId(object graphic) {
            return ((GraphicBaseModel)graphic).UniqueId;
        }

        /// <summary>获取图形属性。</summary>
        /// <param name="model">数值条模型。</param>
        /// <returns>图形属性。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGraphicsCollection(object model) {
            return ((NumericCharModel)model).GraphicsesProperty;
        }

        /// <summary>获取大小。</summary>
        /// <param name="position">表示图形位置接口。</param>
        /// <returns>大小。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Size GetPositionSize(object position) {
            // The position must implement IReadonlyGraphicPosition, and the size comes from the
            // GraphicsPositionExtensions.GetSize extension rather than from anything stored here.
            return GraphicsPositionExtensions.GetSize((IReadonlyGraphicPosition)position);
        }

        /// <summary>
        /// The container returned here is the object that GetSourceItems, GetSourceRecord,
        /// GetRecordSource, GetCachedItems, GetPendingItems, GetLookupTable, GetDefaultItems and
        /// GetRootItems cast to HmiServiceContainer, so those calls must start from a context whose
        /// Services has that type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object context) {
            return ((IBuildContext)context).Services;
        }

        /// <summary>
        /// Despite its name, this returns the container's macro manager.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSourceItems(object services) {
            return ((HmiServiceContainer)services).MacroManager();
        }

        /// <summary>
        /// Casts source to the switch part's GraphPropertyModel and context to IUsedGraphService,
        /// then lets GraphShadowExtensions.ResolveBuildId derive the uint from those two values and
        /// the size.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ComputeLayoutHash(object source, Size size, object context) {
            return GraphShadowExtensions.ResolveBuildId((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty.GraphPropertyModel)source, size, (App.GraphLibrary.Contracts.IUsedGraphService)context);
        }

        /// <summary>
        /// Forwards the arguments unchanged to BuildEditInf. ResolveBinding, TransformPair,
        /// MergeValues and EvaluatePair each forward to a different helper, and none of them casts
        /// its inputs, so argument order is the only contract enforced here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolveBinding(object first, object second) {
            return BuildEditInf(first, second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object TransformPair(object first, object second) {
            return BuildVariable(first, second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object MergeValues(object first, object second) {
            return CreateVariable(first, second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object EvaluatePair(object first, object second) {
            return BuildCondTrig(first, second);
        }

        /// <summary>
        /// The normal data returned here feeds GetOperationAttrib, GetNumericOperator, IsPassword,
        /// GetDataType, GetPasswordDataType, SetDataType and GetReadAddress.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetNormalData(object model) {
            return ((NumericCharModel)model).NormalData;
        }

        /// <summary>
        /// The attribute read here is the input that the three OperationRecordInfoUtil name lookups
        /// further down take.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static OperationAttrib GetOperationAttrib(object normalData) {
            return ((NumericCharNormalData)normalData).OperationAttrib;
        }

        /// <summary>获取键盘的数据。</summary>
        /// <param name="model">元件的数据模型。</param>
        /// <returns>数值条键盘的设定数据。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetKeyBoardData(object model) {
            // The keyboard data returned here feeds both ExtractValue and GetKeyBoard.
            return ((NumericCharModel)model).KeyBoardData;
        }

        /// <summary>
        /// Despite its name, this converts keyboard data into an input sequence through
        /// KeyBoardLayoutHelper.ToInputSeq.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ExtractValue(object value) {
            // The value must be the keyboard data; any other type throws InvalidCastException.
            return KeyBoardLayoutHelper.ToInputSeq((NumericCharKeyBoardData)value);
        }

        /// <summary>
        /// The keyboard configuration returned here is the argument that GetPopKeySetting and
        /// GetKeyBoardSetting cast to KeyboardConfigData.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetKeyBoard(object keyBoardData) {
            return ((NumericCharKeyBoardData)keyBoardData).KeyBoard;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SettingPopKey GetPopKeySetting(object keyboard) {
            return ((KeyboardConfigData)keyboard).UsePopKeyBoard;
        }

        /// <summary>
        /// The setting returned here is where GetNumberKeyBoardId and GetCharKeyBoardId read the
        /// two keyboard ids from.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetKeyBoardSetting(object keyboard) {
            return ((KeyboardConfigData)keyboard).KeyBoardSetting;
        }

        /// <summary>
        /// The numeric keyboard id is a Guid; ApplyKeyBoardId takes a Guid of this kind as its
        /// third argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetNumberKeyBoardId(object setting) {
            return ((KeyBoardSettingData)setting).NumberKeyBoardId;
        }

        /// <summary>
        /// Passes both objects uncast, followed by the keyboard id, to
        /// KeyboardStateMapper.BuildKeyboardContext in the same order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ApplyKeyBoardId(object first, object second, Guid keyBoardId) {
            return KeyboardStateMapper.BuildKeyboardContext(first, second, keyBoardId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetCharKeyBoardId(object setting) {
            return ((KeyBoardSettingData)setting).CharKeyBoardId;
        }

        /// <summary>
        /// Despite its name, this returns the container's configuration store as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSourceRecord(object services) {
            return ((HmiServiceContainer)services).ConfigurationStore();
        }

        /// <summary>
        /// Casts to IConfigRules and returns its ExtendedPropertyConfig, which
        /// IsOperationRecordDisabled then casts to ExtendedPropertyModel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSubjectValue(object rules) {
            return ((IConfigRules)rules).ExtendedPropertyConfig;
        }

        /// <summary>获取数值框的操作记录功能禁止。</summary>
        /// <param name="extendedProperty">扩张属性的模型。</param>
        /// <returns>操作记录功能禁止。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsOperationRecordDisabled(object extendedProperty) {
            return ((ExtendedPropertyModel)extendedProperty).IsOperationRecordDisable;
        }

        /// <summary>获取控制设置的设定。</summary>
        /// <param name="model">数值单位模型。</param>
        /// <returns>控制设置数据信息。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetControlSettingsData(object model) {
            // The control settings returned here feed GetSafetySettings, GetWrittenBeforeAction,
            // GetWrittenAfterAction, GetEnableControlSettings, GetUseKeyboard and GetKeyId.
            return ((NumericCharModel)model).ControlSettingsData;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSafetySettings(object controlSettings) {
            return ((ControlSettingsData)controlSettings).SafetySettings;
        }

        /// <summary>
        /// Writes the flag directly onto the safety settings instance passed in, so every holder of
        /// that same instance sees the new value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIsRecordOperation(object safetySettings, bool value) {
            ((SafetySettingsData)safetySettings).IsRecordOperation = value;
        }

        /// <summary>
        /// The name comes from the model's GetAddressName call, not from a field read here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAddressDisplayName(object model) {
            return ((NumericCharModel)model).GetAddressName();
        }

        /// <summary>
        /// Because the cast is to ComponentBaseModel, this works for any model derived from that
        /// base, not only numeric char models.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetComponentId(object component) {
            return ((ComponentBaseModel)component).ComponentId;
        }

        /// <summary>
        /// The widget name depends on both the component id and the operation attribute, while the
        /// action and info names below depend on the attribute alone.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetNumericCharWidgetName(int componentId, OperationAttrib operationAttrib) {
            return ModelExtensions.OperationRecordInfoUtil.GetNumericCharInfoWidgeName(componentId, operationAttrib);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetNumericCharActionName(OperationAttrib operationAttrib) {
            return ModelExtensions.OperationRecordInfoUtil.GetNumericCharInfoActionName(operationAttrib);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetNumericCharInfoName(OperationAttrib operationAttrib) {
            return ModelExtensions.OperationRecordInfoUtil.GetNumericCharInfoInfoName(operationAttrib);
        }

        /// <summary>
        /// Reads the _notify field of TCmpTxtEdit directly, so the edit object must be exactly that
        /// type or derive from it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetNotify(object edit) {
            return ((TCmpTxtEdit)edit)._notify;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWrittenBeforeAction(object controlSettings) {
            return ((ControlSettingsData)controlSettings).WrittenBeforeAction;
        }

        /// <summary>
        /// Passes the two objects, uncast, to NotificationOperBuilder.BuildOperGroups; the
        /// written-before and written-after actions are read separately by the getters around this
        /// method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object MapOperands(object first, object second) {
            return NotificationOperBuilder.BuildOperGroups(first, second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWrittenAfterAction(object controlSettings) {
            return ((ControlSettingsData)controlSettings).WrittenAfterAction;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEnableControlSettings(object controlSettings) {
            return ((ControlSettingsData)controlSettings).EnableControlSettings;
        }

        /// <summary>
        /// Like the other service getters, this casts to HmiServiceContainer and calls one
        /// accessor; here it is the register table service, and the next four return the project
        /// service, address label service, device tag library service and session cache.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRecordSource(object services) {
            return ((HmiServiceContainer)services).RegisterTableService();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCachedItems(object services) {
            return ((HmiServiceContainer)services).HmiProjectService();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPendingItems(object services) {
            return ((HmiServiceContainer)services).AddressLabelService();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLookupTable(object services) {
            return ((HmiServiceContainer)services).DeviceTagLibraryService();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDefaultItems(object services) {
            return ((HmiServiceContainer)services).SessionCache();
        }

        /// <summary>
        /// Forwards six uncast objects, in order, to ConditionControlBuilder.BuildConditionControl;
        /// nothing here checks their types, so swapped arguments surface only inside that builder.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object RunSixValueQuery(object first, object second, object third, object fourth, object fifth, object sixth) {
            return ConditionControlBuilder.BuildConditionControl(first, second, third, fourth, fifth, sixth);
        }

        /// <summary>
        /// The cast is to DisplaySettingsWithConditionModel, not NumericCharModel, so this accessor
        /// takes a different model from the other getters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDisplaySettings2(object model) {
            return ((DisplaySettingsWithConditionModel)model).Settings;
        }

        /// <summary>
        /// Only the first argument is cast, to DisplaySettingsWithoutPositionData; the other five
        /// pass unchanged to ConditionControlExtensions.BuildEffectiveCondition.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ApplyConditionControl(object first, object second, object third, object fourth, object fifth, object sixth) {
            return ConditionControlExtensions.BuildEffectiveCondition((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition.DisplaySettingsWithoutPositionData)first, second, third, fourth, fifth, sixth);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDynamicGraphData(object model) {
            return ((NumericCharModel)model).DynamicGraphData;
        }

        /// <summary>
        /// The flag tells whether dynamic graph data is in use; CombineGraphData takes that same
        /// data object together with a build context.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetUseDynamicGraph(object dynamicGraph) {
            return ((DynamicGraphData)dynamicGraph).UseDynamicGraph;
        }

        /// <summary>
        /// Both arguments are cast, the first to DynamicGraphData and the second to IBuildContext,
        /// so their order is fixed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CombineGraphData(object first, object second) {
            return DynaGraphControlMapper.BuildDynaGraphCtrl((DynamicGraphData)first, (IBuildContext)second);
        }

        /// <summary>
        /// Returns the operator data object; GetOperatorValue then reads a property of the same
        /// name one level deeper.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetNumericOperator(object normalData) {
            return ((NumericCharNormalData)normalData).NumericOperator;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetOperatorValue(object operatorData) {
            return ((NumericOperatorData)operatorData).NumericOperator;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetUseNumericalOperator(object operatorData) {
            return ((NumericOperatorData)operatorData).UseNumericalOperator;
        }

        /// <summary>
        /// Computation type and sub-conversion both come from NumericOperatorSettingData, which is
        /// a different type from the NumericOperatorData used just above.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static NumericalComputationType GetComputationType(object operatorSetting) {
            return ((NumericOperatorSettingData)operatorSetting).ComputationType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSubMicroConversion(object operatorSetting) {
            return ((NumericOperatorSettingData)operatorSetting).SubMicroConversion;
        }

        /// <summary>
        /// Reads the _mac field of TCmpTxtEdit directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMac(object edit) {
            return ((TCmpTxtEdit)edit)._mac;
        }

        /// <summary>
        /// The output macro id can be tested with IsEmptyGuid before GetMacInfo looks it up.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetOutputMacro(object conversion) {
            return ((SubMicroConversionData)conversion).OutputMacro;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsEmptyGuid(Guid value) {
            return GuidExtension.IsEmpty(value);
        }

        /// <summary>
        /// Returns the macro password service as object; GetMacInfo casts its first argument to
        /// IMacroService.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRootItems(object services) {
            return ((HmiServiceContainer)services).MacroPasswordService();
        }

        /// <summary>
        /// Looks up macro info by Guid through IMacroService.GetMacInf and returns whatever that
        /// call yields.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMacInfo(object macroService, Guid id) {
            return ((IMacroService)macroService).GetMacInf(id);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetInputMacro(object conversion) {
            return ((SubMicroConversionData)conversion).InputMacro;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCommunicationSettingData(object model) {
            return ((NumericCharModel)model).CommunicationSettingData;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsSameDisplaySetting(object communicationSetting) {
            return ((CommunicationSettingData)communicationSetting).IsSameDisplaySetting;
        }

        /// <summary>
        /// Casts only the first argument to CommunicationSettingData; the remaining five pass
        /// unchanged to ConditionControlHelper.ToCondCtrl.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object RunSixValueTransform(object first, object second, object third, object fourth, object fifth, object sixth) {
            return ConditionControlHelper.ToCondCtrl((CommunicationSettingData)first, second, third, fourth, fifth, sixth);
        }

        /// <summary>
        /// Works only on objects that implement ICollection&lt;EvtDatInf&gt;; a collection of
        /// another element type throws InvalidCastException, and an empty collection returns 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetCount(object collection) {
            return ((ICollection<EvtDatInf>)collection).Count;
        }

        /// <summary>
        /// Despite its name, this returns the context's logger, which LogError casts to
        /// ILoggingService.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServiceItems(object context) {
            return ((IBuildContext)context).Logger();
        }

        /// <summary>
        /// Returns Exception.Message; a null argument throws NullReferenceException when the
        /// property is read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExceptionMessage(object exception) {
            return ((Exception)exception).Message;
        }

        /// <summary>
        /// Casts the logger to ILoggingService and the exception to Exception, then passes the
        /// message object and the exception to its Error method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogError(object logger, object message, object exception) {
            ((ILoggingService)logger).Error(message, (Exception)exception);
        }

        /// <summary>
        /// The frame comes from GetLocationFrame on the base model, so any ComponentBaseModel is
        /// accepted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetComponentLocation(object component) {
            return ((ComponentBaseModel)component).GetLocationFrame();
        }

        /// <summary>
        /// Replaces the component frame on the frames object; the value must be a
        /// ComponentLocationFrame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLocationFrame(object frames, object frame) {
            ((LocationFrames)frames).ComponentLocationFrame = (ComponentLocationFrame)frame;
        }

        /// <summary>
        /// Needs no argument and returns the NumericCharCommon entry of NumericCharLocationTable.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetNumericCharCommonTable() {
            return NumericCharLocationTable.NumericCharCommon;
        }

        /// <summary>
        /// Replaces the tab item frame on the frames object; the value must be a
        /// TabItemLocationFrame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTabItemLocation(object frames, object frame) {
            ((LocationFrames)frames).TabItemLocationFrame = (TabItemLocationFrame)frame;
        }

        /// <summary>
        /// Constant helpers: this one returns true, and the next returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReturnTrue() {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReturnFalse() {
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetUseKeyboard(object controlSettings) {
            return ((ControlSettingsData)controlSettings).UseKeyboard;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetKeyId(object controlSettings) {
            return ((ControlSettingsData)controlSettings).KeyId;
        }

        /// <summary>
        /// Despite its name, this returns the uint that ControlSettingsMapper.ResolveKeyCode yields
        /// for the two uncast arguments; the keyboard flag and key id are read by the two getters
        /// above it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ComputeChecksum(object first, object second) {
            return ControlSettingsMapper.ResolveKeyCode(first, second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsPassword(object normalData) {
            return ((NumericCharNormalData)normalData).IsPassWord;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DataType GetDataType(object normalData) {
            return ((NumericCharNormalData)normalData).DataType;
        }

        /// <summary>
        /// The password data type is stored separately from DataType, and reading it leaves
        /// DataType as it was.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DataType GetPasswordDataType(object normalData) {
            return ((NumericCharNormalData)normalData).PasswordDataType;
        }

        /// <summary>
        /// Assigns DataType on the normal data instance passed in, so later GetDataType calls on
        /// the same instance return the new value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDataType(object normalData, DataType dataType) {
            ((NumericCharNormalData)normalData).DataType = dataType;
        }

        /// <summary>
        /// The read address is returned as object; GetOccupiedWord, SetAddressLength2 and
        /// SetOccupiedWord cast such a value to AddressData.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetReadAddress(object normalData) {
            return ((NumericCharNormalData)normalData).ReadAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetOccupiedWord(object address) {
            return ((AddressData)address).OccupiedWord;
        }

        /// <summary>
        /// Calls AddressData.SetAddressLength instead of assigning a property; SetOccupiedWord
        /// below assigns OccupiedWord directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAddressLength2(object address, int length) {
            ((AddressData)address).SetAddressLength(length);
        }

        /// <summary>
        /// Writes the word count straight onto the address, with no range check made here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetOccupiedWord(object address, int occupiedWord) {
            ((AddressData)address).OccupiedWord = occupiedWord;
        }
    }
}

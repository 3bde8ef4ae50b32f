/*
 * Builds the runtime action table for one switch from its settings. Immediate actions are grouped
 * by gesture type into one WgtAct per type, and each register-triggered action gets its own WgtAct
 * carrying a CondTrig and an optional delay. For every action, a type test picks the builder that
 * turns it into an Oper. Its address, action and info names are then turned into string indexes
 * through ShutdownService and written onto that Oper. Grouped entries are appended to the table
 * before triggered ones, and the result is null when the switch is turned off.
 */
using DBModel = FenviDor.DBModel;
using DAL = FenviDor.DAL;
using System;
using System.Collections.Generic;
using System.Linq;
using BuildContexts;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.ModelExtensions;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.BitSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.RecipeTransferSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WindowOperSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Window;

namespace SwitchActionBuilding
{
    /// <summary>
    /// Extension helpers that convert SwitchSettingsData into a WgtActOffsTab; all state lives in
    /// the objects passed in and returned.
    /// </summary>
    internal static class SwitchActionBuilder
    {
        /// <summary>
        /// Both parameters are typed object and cast inside, so passing anything other than
        /// SwitchSettingsData and an IBuildContext throws InvalidCastException at the first cast
        /// that reaches them.
        /// </summary>
        public static WgtActOffsTab BuildOperationTable(this object switchSettings, object context)
        {
            // A disabled switch yields null rather than an empty table, so callers must handle
            // null.
            if (!((SwitchSettingsData)switchSettings).UseSwitch)
                return null;

            // The table's References end up holding every grouped WgtAct first, then every
            // triggered WgtAct, in that order.
            WgtActOffsTab table = new WgtActOffsTab();
            // Triggered actions (RegisterTrigger) are kept one by one, each becoming its own WgtAct
            // with its own trigger, so they are never merged by action type.
            IEnumerable<ISwitchActionBase> triggeredActions = ((SwitchSettingsData)switchSettings).ActionList
                .Where(action => action.ExecutionCondition == SwitchExecutionConditionType.RegisterTrigger);
            // Immediate actions (Action) are grouped by action type, giving one WgtAct per
            // type that holds all of that type's operations in list order. Actions with any other
            // condition value fall into neither query and are dropped.
            IEnumerable<IGrouping<SwitchActionType, ISwitchActionBase>> actionGroups = ((SwitchSettingsData)switchSettings).ActionList
                .Where(action => action.ExecutionCondition == SwitchExecutionConditionType.Action)
                .GroupBy(action => action.Action);

            // LINQ GroupBy yields groups in the order each action type first appears in
            // ActionList, so that order fixes the order of the grouped WgtActs.
            foreach (IGrouping<SwitchActionType, ISwitchActionBase> actionGroup in actionGroups)
            {
                WgtAct groupAct = new WgtAct();
                // The WgtAct is added to the table before it is filled, and the two calls below
                // complete it in place.
                table.References.Add(groupAct);
                SetGroupFlag(groupAct, actionGroup);
                BuildGroupOperations((IBuildContext)context, groupAct, actionGroup);
            }

            // Triggered entries are appended only after all groups, whatever their position in
            // ActionList.
            foreach (ISwitchActionBase triggeredAction in triggeredActions)
            {
                WgtAct triggeredAct = new WgtAct();
                table.References.Add(triggeredAct);
                // This is the same flag value SetGroupFlag assigns to a register-triggered group.
                // It must be set before ApplyActionTrigger, which ORs its delay bit into the
                // existing value instead of replacing it.
                triggeredAct._flag = 769u;
                // Fills _ops first, then the trigger step adds _trig and the delay fields. The two
                // calls touch different fields, so their order only matters for _flag.
                FillActionOperation((IBuildContext)context, triggeredAct, triggeredAction);
                ApplyActionTrigger((IBuildContext)context, triggeredAct, triggeredAction);
            }
            return table;
        }

        /// <summary>
        /// Picks the WgtAct flag from the first action's execution condition and otherwise from the
        /// group key, which is the action type. Each gesture gets its own fixed value.
        /// </summary>
        private static void SetGroupFlag(WgtAct groupAct, IGrouping<SwitchActionType, ISwitchActionBase> actionGroup)
        {
            // Only the first action is inspected; the whole group shares one flag.
            if (actionGroup.First().ExecutionCondition == SwitchExecutionConditionType.RegisterTrigger)
            {
                groupAct._flag = 769u;
                return;
            }
            switch (actionGroup.Key)
            {
                case SwitchActionType.DoubleClick:
                    groupAct._flag = 3u;
                    return;
                case SwitchActionType.KeyDown:
                    groupAct._flag = 1u;
                    return;
                case SwitchActionType.KeyUp:
                    groupAct._flag = 2u;
                    return;
                case SwitchActionType.SlideAnticlockwise:
                    groupAct._flag = 518u;
                    return;
                case SwitchActionType.SlideClockwise:
                    groupAct._flag = 517u;
                    return;
                case SwitchActionType.SlideDown:
                    groupAct._flag = 514u;
                    return;
                case SwitchActionType.SlideLeft:
                    groupAct._flag = 515u;
                    return;
                case SwitchActionType.SlideRight:
                    groupAct._flag = 516u;
                    return;
                case SwitchActionType.SlideUp:
                    groupAct._flag = 513u;
                    return;
                default:
                    // Any action type not listed, for example one added to the enum later, stops
                    // the build with an exception whose message ends with the key's name.
                    throw new InvalidOperationException("SwitchActionType数据异常" + actionGroup.Key.ToString());
            }
        }

        /// <summary>
        /// Turns each action in the group into at most one Oper, in group order, and wraps them as
        /// the group's operation list. The type tests run in a fixed order, and an action matching
        /// none of them, or whose builder returns null, adds nothing.
        /// </summary>
        private static void BuildGroupOperations(IBuildContext context, WgtAct groupAct, IGrouping<SwitchActionType, ISwitchActionBase> actionGroup)
        {
            OperOffsTab operations = new OperOffsTab();
            foreach (ISwitchActionBase action in actionGroup)
            {
                // These locals are reset on every iteration, so names from one action never carry
                // over to the next.
                Oper oper = null;
                string addressName = null;
                string actionName = null;
                string infoName = null;
                string fileName = null;
                BitSwitchActionData bitAction = action as BitSwitchActionData;
                if (bitAction != null)
                {
                    oper = global::Hmi.Interop.PropertyAccessors.ComputeBitSwitchActionOper(bitAction, context);
                    // The data type is changed only after the Oper has been computed, so
                    // ComputeBitSwitchActionOper still sees Bool, while GetAddressAbbreviation
                    // below sees Int16.
                    if (bitAction.Address.DataType == FenviDor.Hmi.DataType.Bool)
                        bitAction.Address.DataType = FenviDor.Hmi.DataType.Int16;
                    addressName = GetAddressAbbreviation(context, bitAction.Address);
                    actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(bitAction.FuncType);
                    infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(bitAction.FuncType);
                }
                else
                {
                    WordSwitchActionData wordAction = action as WordSwitchActionData;
                    if (wordAction != null)
                    {
                        oper = SwitchOperations.SwitchOperationBuilder.BuildOperation(wordAction, context);
                        addressName = GetAddressAbbreviation(context, wordAction.Address);
                        bool isRecipeRegister = false;
                        // Only formula addresses can match the recipe register, so for every other
                        // address isRecipeRegister stays false and the usage-based names are used.
                        if (wordAction.Address.IsFormula)
                        {
                            // Looks up the first device of Recipe type in the project; its Id is
                            // compared with the address's device below.
                            IDevice recipeDevice = context.Services.HmiProjectService().Devices
                                .FirstOrDefault(device => device.DeviceType == FenviDor.Hmi.Device.Configuration.DeviceType.Recipe);
                            FormulaRegisterKey registerKey = new FormulaRegisterKey(wordAction.Address.RecipeId, FormulaRegisterType.BitIndex);
                            // The address counts as the recipe bit-index register only when both
                            // the device and the formula register key match the key built from the
                            // address's own RecipeId.
                            isRecipeRegister = wordAction.Address.Raw.DeviceId == recipeDevice.Id
                                && wordAction.Address.Raw.FormulaRegisterId == registerKey;
                        }
                        if (isRecipeRegister)
                        {
                            // A recipe bit-index register is named as a plain bit switch instead
                            // of by the word usage.
                            SwitchBitFuncType recipeFuncType = SwitchBitFuncType.Switch;
                            actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(recipeFuncType);
                            infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(recipeFuncType);
                        }
                        else
                        {
                            actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(wordAction.Usage.FuncType);
                            infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(wordAction.Usage);
                        }
                    }
                    else
                    {
                        WindowOperSwitchActionData windowAction = action as WindowOperSwitchActionData;
                        if (windowAction != null)
                        {
                            oper = WindowOperSwitchBuilder.WindowOperSwitchExtensions.BuildWindowOper(windowAction, context);
                            actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(windowAction.FuncType);
                            // The info name includes the order id of the window being built;
                            // GetWindowOrder falls back to 0 when that window cannot be resolved.
                            infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(windowAction.FuncType, GetWindowOrder(context, context.CurrentWindow));
                        }
                        else
                        {
                            FunctionKeySwitchActionData functionKeyAction = action as FunctionKeySwitchActionData;
                            if (functionKeyAction != null)
                            {
                                oper = FunctionKeyOperMapping.FunctionKeyOperMapper.BuildOper(functionKeyAction, context);
                                SwitchFunctionType function = functionKeyAction.Function;
                                // Function values not handled here, for example any added later,
                                // leave both names null. The Oper is still kept if the mapper
                                // returned one, and it then gets 1 for every name.
                                switch (function)
                                {
                                    case SwitchFunctionType.Keyboard:
                                        actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(functionKeyAction.KeyboardFunc.KeyboardFuncType);
                                        infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(functionKeyAction.KeyboardFunc.KeyboardFuncType, functionKeyAction.KeyboardFunc.Key);
                                        break;
                                    case SwitchFunctionType.Macro:
                                        actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(function);
                                        infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(function);
                                        break;
                                    case SwitchFunctionType.System:
                                        actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(functionKeyAction.SystemFunc.SwitchFKeySystemType, functionKeyAction.SystemFunc.ImportExportType);
                                        infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(functionKeyAction.SystemFunc.SwitchFKeySystemType, functionKeyAction.SystemFunc.ImportExportType);
                                        // Only the specified-file system function carries a file name;
                                        // every other system function stops once its names are
                                        // set.
                                        if (functionKeyAction.SystemFunc.SwitchFKeySystemType != SwitchFKeySystemType.SpecifiedFileIsEnabled)
                                            break;
                                        fileName = functionKeyAction.SystemFunc.SpecifiedFileName;
                                        if (oper == null)
                                            break;
                                        // The file name's string index is stored in _delayTm; a
                                        // null or empty name stores 0 instead.
                                        oper._delayTm = string.IsNullOrEmpty(fileName) ? 0u : context.Services.ShutdownService().GetStringIndex(fileName);
                                        break;
                                    case SwitchFunctionType.Print:
                                        actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(function);
                                        infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(function);
                                        break;
                                }
                            }
                            else
                            {
                                DataTransferSwitchActionData dataTransferAction = action as DataTransferSwitchActionData;
                                if (dataTransferAction != null)
                                {
                                    oper = SwitchTransfer.SwitchOperBuilder.BuildTransferOper(dataTransferAction, context);
                                    // Data transfer actions are named from the shared Function
                                    // property rather than from any field of the specific action
                                    // type.
                                    actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(action.Function);
                                    infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(action.Function);
                                }
                                else
                                {
                                    RecipeTransferSwitchActionData recipeTransferAction = action as RecipeTransferSwitchActionData;
                                    if (recipeTransferAction != null)
                                    {
                                        // Recipe transfer is the last type tested, so an action
                                        // matching none of the types reaches the end of the loop
                                        // with oper still null.
                                        oper = RecipeTransferSwitchBuilder.RecipeTransferSwitchExtensions.BuildRecipeTransferOper(recipeTransferAction, context);
                                        actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(action.Function);
                                        infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(action.Function);
                                    }
                                }
                            }
                        }
                    }
                }
                // A null Oper is dropped with its names, so the operation list can be shorter than
                // the group or even empty.
                if (oper != null)
                {
                    // Bit 29 is set when at least one name is present. For example, a window
                    // action has no address name but does have an action name, so it still gets
                    // the bit.
                    if (!string.IsNullOrEmpty(addressName) || !string.IsNullOrEmpty(actionName) || !string.IsNullOrEmpty(infoName))
                        Torvoto.BitHelper.SetBitOn(ref oper._flag, 29);
                    // A missing name is written as 1 rather than as a string index; a present name
                    // is looked up through ShutdownService.GetStringIndex.
                    oper._actionName = string.IsNullOrEmpty(actionName) ? 1u : context.Services.ShutdownService().GetStringIndex(actionName);
                    oper._addrName = string.IsNullOrEmpty(addressName) ? 1u : context.Services.ShutdownService().GetStringIndex(addressName);
                    oper._infoName = string.IsNullOrEmpty(infoName) ? 1u : context.Services.ShutdownService().GetStringIndex(infoName);
                    operations.References.Add(oper);
                }
            }
            // The group always receives an OperGrps, even when no Oper was produced.
            groupAct._ops = new OperGrps() {_ops = operations};
        }

        /// <summary>
        /// Builds the single-entry operation list for one triggered action, using the same type
        /// dispatch and naming as BuildGroupOperations. Unlike that path, it keeps a Bool address
        /// type unchanged and does not apply the recipe-register naming to word actions.
        /// </summary>
        private static void FillActionOperation(IBuildContext context, WgtAct triggeredAct, ISwitchActionBase action)
        {
            // Holds zero or one Oper, depending on whether the matched builder returns one.
            OperOffsTab operations = new OperOffsTab();
            Oper oper = null;
            string addressName = null;
            string actionName = null;
            string infoName = null;
            string fileName = null;
            BitSwitchActionData bitAction = action as BitSwitchActionData;
            if (bitAction != null)
            {
                oper = global::Hmi.Interop.PropertyAccessors.ComputeBitSwitchActionOper(bitAction, context);
                addressName = GetAddressAbbreviation(context, bitAction.Address);
                actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(bitAction.FuncType);
                infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(bitAction.FuncType);
            }
            else
            {
                WordSwitchActionData wordAction = action as WordSwitchActionData;
                if (wordAction != null)
                {
                    oper = SwitchOperations.SwitchOperationBuilder.BuildOperation(wordAction, context);
                    addressName = GetAddressAbbreviation(context, wordAction.Address);
                    actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(wordAction.Usage.FuncType);
                    infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(wordAction.Usage);
                }
                else
                {
                    WindowOperSwitchActionData windowAction = action as WindowOperSwitchActionData;
                    if (windowAction != null)
                    {
                        oper = WindowOperSwitchBuilder.WindowOperSwitchExtensions.BuildWindowOper(windowAction, context);
                        actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(windowAction.FuncType);
                        infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(windowAction.FuncType, GetWindowOrder(context, context.CurrentWindow));
                    }
                    else
                    {
                        FunctionKeySwitchActionData functionKeyAction = action as FunctionKeySwitchActionData;
                        if (functionKeyAction != null)
                        {
                            oper = FunctionKeyOperMapping.FunctionKeyOperMapper.BuildOper(functionKeyAction, context);
                            SwitchFunctionType function = functionKeyAction.Function;
                            switch (function)
                            {
                                case SwitchFunctionType.Keyboard:
                                    actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(functionKeyAction.KeyboardFunc.KeyboardFuncType);
                                    infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(functionKeyAction.KeyboardFunc.KeyboardFuncType, functionKeyAction.KeyboardFunc.Key);
                                    break;
                                case SwitchFunctionType.Macro:
                                    actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(function);
                                    infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(function);
                                    break;
                                case SwitchFunctionType.System:
                                    actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(functionKeyAction.SystemFunc.SwitchFKeySystemType, functionKeyAction.SystemFunc.ImportExportType);
                                    infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(functionKeyAction.SystemFunc.SwitchFKeySystemType, functionKeyAction.SystemFunc.ImportExportType);
                                    if (functionKeyAction.SystemFunc.SwitchFKeySystemType != SwitchFKeySystemType.SpecifiedFileIsEnabled)
                                        break;
                                    fileName = functionKeyAction.SystemFunc.SpecifiedFileName;
                                    if (oper == null)
                                        break;
                                    // As in the grouped path, the specified file's string index
                                    // goes into _delayTm, with 0 for an empty name.
                                    oper._delayTm = string.IsNullOrEmpty(fileName) ? 0u : context.Services.ShutdownService().GetStringIndex(fileName);
                                    break;
                                case SwitchFunctionType.Print:
                                    actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(function);
                                    infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(function);
                                    break;
                            }
                        }
                        else
                        {
                            DataTransferSwitchActionData dataTransferAction = action as DataTransferSwitchActionData;
                            if (dataTransferAction != null)
                            {
                                oper = SwitchTransfer.SwitchOperBuilder.BuildTransferOper(dataTransferAction, context);
                                actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(action.Function);
                                infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(action.Function);
                            }
                            else
                            {
                                RecipeTransferSwitchActionData recipeTransferAction = action as RecipeTransferSwitchActionData;
                                if (recipeTransferAction != null)
                                {
                                    oper = RecipeTransferSwitchBuilder.RecipeTransferSwitchExtensions.BuildRecipeTransferOper(recipeTransferAction, context);
                                    actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(action.Function);
                                    infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(action.Function);
                                }
                            }
                        }
                    }
                }
            }
            // Same naming rule as the grouped path: bit 29 is set when any name is present, and 1
            // replaces each missing string index.
            if (oper != null)
            {
                if (!string.IsNullOrEmpty(addressName) || !string.IsNullOrEmpty(actionName) || !string.IsNullOrEmpty(infoName))
                    Torvoto.BitHelper.SetBitOn(ref oper._flag, 29);
                oper._actionName = string.IsNullOrEmpty(actionName) ? 1u : context.Services.ShutdownService().GetStringIndex(actionName);
                oper._addrName = string.IsNullOrEmpty(addressName) ? 1u : context.Services.ShutdownService().GetStringIndex(addressName);
                oper._infoName = string.IsNullOrEmpty(infoName) ? 1u : context.Services.ShutdownService().GetStringIndex(infoName);
                operations.References.Add(oper);
            }
            // The OperGrps is assigned even when the list is empty, so _ops is set for every
            // triggered WgtAct.
            triggeredAct._ops = new OperGrps() {_ops = operations};
        }

        /// <summary>
        /// Adds the register trigger, and an optional delay, to a triggered WgtAct. Only bit and
        /// word actions have RegisterTriggerSettings, so a triggered action of any other type keeps
        /// no trigger here.
        /// </summary>
        private static void ApplyActionTrigger(IBuildContext context, WgtAct triggeredAct, ISwitchActionBase action)
        {
            BitSwitchActionData bitAction = action as BitSwitchActionData;
            if (bitAction != null)
            {
                // The caller passes only register-triggered actions, but this check still prevents
                // a trigger from being built for an immediate action.
                if (action.ExecutionCondition != SwitchExecutionConditionType.RegisterTrigger)
                    return;
                triggeredAct._trig = BuildCondTrigger(context, bitAction.RegisterTriggerSettings);
                if (!bitAction.RegisterTriggerSettings.UseDelay)
                    return;
                // Sets bit 16 while keeping the bits already present; starting from 769, the flag
                // becomes 66305.
                triggeredAct._flag = triggeredAct._flag | 65536u;
                // The delay is copied only when UseDelay is on; otherwise _delay is left
                // untouched.
                triggeredAct._delay = (uint)bitAction.RegisterTriggerSettings.DelayTime;
                return;
            }
            WordSwitchActionData wordAction = action as WordSwitchActionData;
            if (wordAction == null)
                return;
            // Bit and word branches mirror each other and differ only in which action type
            // supplies RegisterTriggerSettings.
            if (action.ExecutionCondition != SwitchExecutionConditionType.RegisterTrigger)
                return;
            triggeredAct._trig = BuildCondTrigger(context, wordAction.RegisterTriggerSettings);
            if (!wordAction.RegisterTriggerSettings.UseDelay)
                return;
            triggeredAct._flag = triggeredAct._flag | 65536u;
            triggeredAct._delay = (uint)wordAction.RegisterTriggerSettings.DelayTime;
        }

        /// <summary>
        /// The trigger kind sits in the low bits (1 to 4), and edge mode sits in bits 4 and 5. For
        /// example, OnOff gives 48 (both bits), OffToOn gives 32 and OnToOff gives 16.
        /// </summary>
        private static CondTrig BuildCondTrigger(IBuildContext context, SwitchTriggerConditionData settings)
        {
            // The kind bits below are ORed into the new trigger's flag, and then at most one of _x
            // or _logic is filled, depending on the condition.
            CondTrig trigger = new CondTrig();
            switch (settings.TriggerCondition)
            {
                case TriggerCondition.BitStatus:
                    // Bit status triggers combine the edge mode with an optional auto-reset bit.
                    switch (settings.TriggerMode)
                    {
                        case TriggerMode.OnOff:
                            trigger._flag |= 48u;
                            break;
                        case TriggerMode.OffToOn:
                            trigger._flag |= 32u;
                            // Auto-reset adds bit 7 (128) only for single-edge modes: OffToOn with
                            // AutoReset gives 32 | 128 = 160, while OnOff ignores AutoReset and
                            // stays at 48.
                            if (settings.AutoReset)
                                Torvoto.BitHelper.SetBitOn(ref trigger._flag, 7);
                            break;
                        case TriggerMode.OnToOff:
                            trigger._flag |= 16u;
                            if (settings.AutoReset)
                                Torvoto.BitHelper.SetBitOn(ref trigger._flag, 7);
                            break;
                        default:
                            // An unknown trigger mode throws instead of producing a trigger with
                            // no edge bits.
                            throw new ArgumentOutOfRangeException();
                    }
                    break;
                case TriggerCondition.WordValue:
                    // A word value trigger carries kind 1 and, below, the compiled word address in
                    // _x.
                    trigger._flag |= 1u;
                    break;
                case TriggerCondition.Condition:
                    trigger._flag |= 2u;
                    break;
                case TriggerCondition.WindowsOpened:
                    // Window opened and closed triggers set only their kind, 3 or 4, and get
                    // neither an address nor a logic table.
                    trigger._flag |= 3u;
                    break;
                case TriggerCondition.WindowsClosed:
                    trigger._flag |= 4u;
                    break;
                default:
                    // An unknown trigger condition throws before any address is compiled.
                    throw new ArgumentOutOfRangeException();
            }
            if (settings.TriggerCondition == TriggerCondition.BitStatus)
            {
                // The bit address is compiled with the same set of build services used elsewhere
                // in the build; the last argument passed is false.
                trigger._x = AddressCompiler.RegisterCompiler.tLFZMMXjVV(settings.TriggerBitAddress, context.Services.RegisterTableService(), context.Services.HmiProjectService(), context.Services.AddressLabelService(), context.Services.DeviceTagLibraryService(), context.Services.SessionCache(), false);
            }
            else if (settings.TriggerCondition == TriggerCondition.WordValue)
            {
                // Same compilation as the bit case, applied to the word address instead.
                trigger._x = AddressCompiler.RegisterCompiler.tLFZMMXjVV(settings.TriggerWordAddress, context.Services.RegisterTableService(), context.Services.HmiProjectService(), context.Services.AddressLabelService(), context.Services.DeviceTagLibraryService(), context.Services.SessionCache(), false);
            }
            if (settings.TriggerCondition == TriggerCondition.Condition)
            {
                // A condition trigger gets its logic table built from the configured condition
                // items, using the same build services, and leaves _x unset.
                trigger._logic = ConditionFactory.ConditionLogicExtensions.ToCondLogicOffsTabFromItems(settings.LogicControlCondition.LogicConditionItems, context.Services.RegisterTableService(), context.Services.HmiProjectService(), context.Services.AddressLabelService(), context.Services.DeviceTagLibraryService(), context.Services.SessionCache());
            }
            return trigger;
        }

        /// <summary>
        /// Returns the stored order id of a window, or 0 when the id is empty, the window manager
        /// does not know it, or no record is found.
        /// </summary>
        private static int GetWindowOrder(IBuildContext context, Guid windowId)
        {
            int orderId = 0;
            // An empty Guid is treated as no window and returns 0 without touching the window
            // manager or the database.
            if (Guid.Empty.Equals(windowId))
                return orderId;
            if (!((IReadonlyWindowService)context.Services.WindowManager()).Exists(windowId))
                return orderId;
            // The record is looked up by the Guid's string form, and only after the window manager
            // confirms the window exists.
            DBModel.WindowsInfo windowInfo = DAL.OperationRecordDAL.GetWindowInfoByUniqueId(windowId.ToString());
            if (windowInfo != null)
                orderId = windowInfo.OrderId;
            return orderId;
        }

        /// <summary>
        /// A null address yields a null name, which the callers then store as 1 instead of a string
        /// index.
        /// </summary>
        private static string GetAddressAbbreviation(IBuildContext context, AddressData address)
        {
            if (address == null)
                return null;
            // The abbreviation comes from the project and the address labels, with fixed values
            // for the remaining three arguments.
            return AddressHelper.GetAbbreviation(address, context.Services.HmiProjectService(), context.Services.AddressLabelService(), 0u, false, "");
        }
    }
}

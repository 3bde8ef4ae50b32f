/*
 * Converts a switch's settings model into a WgtActOffsTab of WgtAct entries, each holding the Oper
 * records and optional trigger the build output needs. CreateSwitchActionTable splits the action
 * list by execution condition. Actions run after touch are grouped by SwitchActionType, and each
 * group becomes one WgtAct whose flag comes from BuildWgtAct and whose operations come from
 * BuildWgtActTouch. Each independent idle action becomes its own WgtAct with flag 769, filled by
 * BuildWgtActOper and then BuildWgtActTrigger. Both operation builders dispatch on the action's
 * concrete data type to a mapper that returns the Oper, then store name values from the context's
 * services on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BuildContexts;
using ConditionConversion;
using Torvoto;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.ModelExtensions;
using FenviDor.DAL;
using FenviDor.DBModel;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.BitSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.RecipeTransferSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WindowOperSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FormulaSwitchBinding;
using RecipeTransferSwitchMapping;
using SwitchKeyMapping;
using SwitchOperationBuilder;
using SwitchTransfer;
using VariableFactories;
using WindowOperSwitchMapping;

namespace SwitchActionBuilding
{
    /// <summary>
    /// SwitchPart模型构建器
    /// </summary>
    internal static class SwitchOperationBuilder2
    {
        /// <summary>
        /// 依DataModel构建标准物件
        /// </summary>
        public static WgtActOffsTab CreateSwitchActionTable(this object switchSettings, object context)
        {
            // Stays null when the switch is not in use, so callers get null rather than an empty
            // table in that case.
            WgtActOffsTab actions = null;

            // The hard casts here and on context mean a settings object that is not
            // SwitchSettingsData, or a context that is not BuildContext, throws
            // InvalidCastException instead of producing an empty result.
            SwitchSettingsData settings = (SwitchSettingsData)switchSettings;
            /*开关动作*/
            if (settings.UseSwitch)
            {
                // The table is created only inside this branch. Every action in the list must
                // implement ISwitchAction, because the filters below cast each element without a
                // type check.
                actions = new WgtActOffsTab();

                IEnumerable<ISwitchActionBase> actionList = settings.ActionList;
                // Where is lazy, so this sequence is evaluated when the second loop enumerates it.
                // Actions whose ExecutionCondition is neither IndependentIdelAction nor
                // TouchAfterCondition fall into neither set and produce no WgtAct.
                var independentActions =
                    actionList.Where(x => ((ISwitchAction)x).ExecutionCondition == SwitchExecutionConditionType.IndependentIdelAction);
                // GroupBy keeps keys in order of first occurrence. For actions [A TouchOnPress, B
                // independent, C TouchOnPress, D TouchOnRelease], the result is group TouchOnPress
                // {A, C} followed by group TouchOnRelease {D}.
                var touchGroupByActionType =
                    actionList.Where(x => ((ISwitchAction)x).ExecutionCondition == SwitchExecutionConditionType.TouchAfterCondition)
                        .GroupBy(
                            x =>
                                ((ISwitchAction)x).Action);
                // Grouped touch entries are appended before any independent entries. In the
                // example above, References ends as WgtAct(flag 2, ops A and C), then WgtAct(flag
                // 518, op D), then WgtAct(flag 769, op B).
                foreach (var groupActions in touchGroupByActionType)
                {
                    // The entry is added to the table before it is filled, so the table holds the
                    // same object that BuildWgtAct and BuildWgtActTouch then modify.
                    WgtAct wgtActTouch = new WgtAct();
                    actions.References.Add(wgtActTouch);
                    BuildWgtAct(wgtActTouch, groupActions);
                    BuildWgtActTouch(context, wgtActTouch, groupActions);
                }
                // Each independent action gets its own WgtAct, so two independent actions of the
                // same type still yield two entries.
                foreach (var switchActionBase in independentActions)
                {
                    WgtAct wgtAct = new WgtAct();
                    actions.References.Add(wgtAct);
                    // The flag is set here directly rather than through BuildWgtAct, because that
                    // method needs a grouping. BuildWgtActTrigger may later OR 65536 into it.
                    wgtAct._flag = 769;

                    // BuildWgtActOper runs first and BuildWgtActTrigger second. Each writes
                    // different fields of the WgtAct (_ops, then _trig, _flag and _delay), so the
                    // flag set above must already be in place before the trigger step ORs into it.
                    BuildWgtActOper(context, wgtAct, switchActionBase);
                    BuildWgtActTrigger(context, wgtAct, switchActionBase);
                }
            }

            // Returns null when UseSwitch is false. Otherwise the table is returned with zero or
            // more entries, and an empty ActionList gives an empty table.
            return actions;
        }

        /// <summary>
        /// 设置物件动作类型
        /// </summary>
        private static void BuildWgtAct(object act, IGrouping<SwitchActionType, ISwitchActionBase> groupActions)
        {
            // The group's first element decides the case, which relies on every member of a group
            // sharing one ExecutionCondition.
            if (((ISwitchAction)groupActions.First()).ExecutionCondition == SwitchExecutionConditionType.IndependentIdelAction)
            {
                ((WgtAct)act)._flag = 769;
                return;
            }

            // Each SwitchActionType key maps to a fixed flag value. For example, a group keyed
            // TouchAfterRelease gets flag 1, and one keyed IndependentIdelRelease gets 513.
            switch (groupActions.Key)
            {
                case SwitchActionType.TouchAfterPress:
                    ((WgtAct)act)._flag = 3;
                    break;
                case SwitchActionType.TouchAfterRelease:
                    ((WgtAct)act)._flag = 1;
                    break;
                case SwitchActionType.TouchOnPress:
                    ((WgtAct)act)._flag = 2;
                    break;
                case SwitchActionType.TouchOnRelease:
                    ((WgtAct)act)._flag = 518;
                    break;
                case SwitchActionType.IndependentTouchOnPress:
                    ((WgtAct)act)._flag = 517;
                    break;
                case SwitchActionType.IndependentTouchOnRelease:
                    ((WgtAct)act)._flag = 514;
                    break;
                case SwitchActionType.IndependentTouchAfterPress:
                    ((WgtAct)act)._flag = 515;
                    break;
                case SwitchActionType.IndependentTouchAfterRelease:
                    ((WgtAct)act)._flag = 516;
                    break;
                case SwitchActionType.IndependentIdelRelease:
                    ((WgtAct)act)._flag = 513;
                    break;
                default:
                    // Any key not listed above, including a new enum member, stops the whole build
                    // with InvalidOperationException and the key's value in the message.
                    throw new InvalidOperationException("SwitchActionType数据异常" + groupActions.Key);
            }
        }

        /// <summary>
        /// 创建同一动作类型下的全部操作
        /// </summary>
        private static void BuildWgtActTouch(object context, object act, IGrouping<SwitchActionType, ISwitchActionBase> groupActions)
        {
            var services = ((BuildContext)context).Services;
            // Collects one Oper per action in the group. Actions whose mapper returns null, or
            // whose type matches no case, are skipped, so the table can hold fewer entries than
            // the group.
            OperOffsTab operGrps = new OperOffsTab();

            foreach (ISwitchActionBase switchActionBase in groupActions)
            {
                // These locals are reset for each action, so a name left unset by one case stays
                // null rather than carrying over from the previous action.
                Oper operModel = null;
                string addrName = null;
                string actionName = null;
                string infoName = null;
                string specifiedFileName = null;

                // Pattern matching on the concrete data type picks the mapper. An action type not
                // listed here leaves operModel null and is silently skipped.
                switch (switchActionBase)
                {
                    /*基础位数据：标签/功能/地址*/
                    case BitSwitchActionData data:
                    {
                        // The Oper is built while the address may still carry DataType.Formula.
                        // The next line's change therefore affects only the abbreviation and any
                        // later use of this data object.
                        operModel = FormulaSwitchHelper.pHdDK1ostg(data, context);
                        // Changes the shared settings object itself, so the address stays typed as
                        // Bit after this build returns. The grouped path is the only one that does
                        // this; BuildWgtActOper leaves the type unchanged.
                        if (data.Address.DataType == DataType.Formula) data.Address.DataType = DataType.Bit;
                        addrName = data.Address?
                            .GetAbbreviation(services.GetHmiProjectBuilder(), services.GetAddressLabelService(), 0u, false, "");
                        actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(data.FuncType);
                        infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(data.FuncType);
                        break;
                    }

                    /*基础字数据：标签/功能/地址*/
                    case WordSwitchActionData word:
                    {
                        // The null-conditional on the next statement leaves addrName null when
                        // Address is null. The IsFormula check after it reads Address without that
                        // guard.
                        operModel = SwitchOperations.ExecuteWordSwitch(word, context);
                        addrName = word.Address?
                            .GetAbbreviation(services.GetHmiProjectBuilder(), services.GetAddressLabelService(), 0u, false, "");

                        // Formula addresses take a second check that may replace the usage-based
                        // names with BitSet names.
                        if (word.Address.IsFormula)
                        {
                            // Looks up the project's first device of type Formula, which is
                            // compared against the address's raw device id just below.
                            IDevice device = services.GetHmiProjectBuilder().Devices.FirstOrDefault(x => x.DeviceType == DeviceType.Formula);
                            var key = new FormulaRegisterKey(word.Address.RecipeId, FormulaRegisterType.FormulaLiberaryWordRegisterId);
                            // Only when both the device id and the register key built from
                            // RecipeId and FormulaLiberaryWordRegisterId match are the names taken
                            // from SwitchBitFuncType.BitSet. Otherwise the formula case falls
                            // through to the same usage-based names as a non-formula word.
                            if (word.Address.Raw.DeviceId == device.Id && word.Address.Raw.FormulaRegisterId == key)
                            {
                                actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(SwitchBitFuncType.BitSet);
                                infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(SwitchBitFuncType.BitSet);
                                break;
                            }

                            actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(word.Usage.FuncType);
                            infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(word.Usage);
                            break;
                        }

                        actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(word.Usage.FuncType);
                        infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(word.Usage);
                        break;
                    }

                    /*窗口操作类型*/
                    case WindowOperSwitchActionData win:
                    {
                        // Window operations have no address, so addrName stays null. The info name
                        // embeds the current window's OrderId from GetWindowUniqueId, which is 0
                        // when no window can be resolved.
                        operModel = WindowOperMapper.td8Mpub7IW(win, context);
                        actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(win.FuncType);
                        infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(win.FuncType, GetWindowUniqueId(context, ((BuildContext)context).CurrentWindow));
                        break;
                    }

                    case FunctionKeySwitchActionData f:
                    {
                        operModel = SwitchActionMapper.MapSwitchAction(f, context);
                        // The function is read through the generic base type. Values not handled
                        // by the inner switch keep the mapped Oper but leave every name null.
                        SwitchFunctionType function = ((SwitchActionBaseData<FunctionKeySwitchActionData>)f).Function;

                        switch (function)
                        {
                            case SwitchFunctionType.KeyboardSign:
                            {
                                actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(f.KeyboardFunc.KeyboardFuncType);
                                infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(f.KeyboardFunc.KeyboardFuncType, f.KeyboardFunc.Key);
                                break;
                            }
                            case SwitchFunctionType.KeyboardSignSimple:
                            {
                                actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(function);
                                infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(function);
                                break;
                            }
                            case SwitchFunctionType.SystemFunction:
                            {
                                actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(f.SystemFunc.SwitchFKeySystemType, f.SystemFunc.ImportExportType);
                                infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(f.SystemFunc.SwitchFKeySystemType, f.SystemFunc.ImportExportType);
                                // For PrintSaveRecipe, _delayTm on the Oper is overwritten with
                                // the SII5ECOroY value for the specified file name, or with 0 when
                                // the name is null or empty.
                                if (f.SystemFunc.SwitchFKeySystemType == SwitchFKeySystemType.PrintSaveRecipe)
                                {
                                    specifiedFileName = f.SystemFunc.SpecifiedFileName;
                                    // Guarded because MapSwitchAction may return null, in which
                                    // case the file name is read but not stored.
                                    if (operModel != null)
                                        operModel._delayTm = string.IsNullOrEmpty(specifiedFileName) ? 0u : services.SvEntnGY2i().SII5ECOroY(specifiedFileName);
                                }
                                break;
                            }
                            case SwitchFunctionType.HideSoftKeyBoard:
                            {
                                actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(function);
                                infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(function);
                                break;
                            }
                        }

                        break;
                    }

                    /*数据转移功能数据项设置*/
                    case DataTransferSwitchActionData dt:
                    {
                        operModel = SwitchTransferOperFactory.BuildTransferOper(dt, context);
                        actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(((ISwitchAction) switchActionBase).Function);
                        infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(((ISwitchAction) switchActionBase).Function);
                        break;
                    }
                    /*配方读写*/
                    case RecipeTransferSwitchActionData rtsod:
                    {
                        operModel = RecipeTransferMapper.BuildRecipeTransferOper(rtsod, context);
                        actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(((ISwitchAction) switchActionBase).Function);
                        infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(((ISwitchAction) switchActionBase).Function);
                        break;
                    }
                }

                // A null Oper adds nothing to the group, and the names computed above are
                // discarded.
                if (operModel != null)
                {
                    // SetBitOn is called with 29 when at least one name is non-empty. A function
                    // key with an unhandled function has no names, so it is left without that
                    // call.
                    if (!string.IsNullOrEmpty(addrName) || !string.IsNullOrEmpty(actionName) || !string.IsNullOrEmpty(infoName)) BitHelper.SetBitOn(ref operModel._flag, 29);

                    var nameTable = services.SvEntnGY2i();
                    // An empty or null name is stored as 1 without calling SII5ECOroY; otherwise
                    // the value that SII5ECOroY returns for the string is stored. The same rule
                    // applies to all three name fields.
                    operModel._actionName = string.IsNullOrEmpty(actionName) ? 1u : nameTable.SII5ECOroY(actionName);
                    operModel._addrName = string.IsNullOrEmpty(addrName) ? 1u : nameTable.SII5ECOroY(addrName);
                    operModel._infoName = string.IsNullOrEmpty(infoName) ? 1u : nameTable.SII5ECOroY(infoName);

                    operGrps.References.Add(operModel);
                }
            }

            ((WgtAct)act)._ops = new OperGrps { _ops = operGrps };
        }

        /// <summary>
        /// 创建单个动作的操作
        /// </summary>
        private static void BuildWgtActOper(object context, object act, object actionBase)
        {
            var services = ((BuildContext)context).Services;
            OperOffsTab operGrps = new OperOffsTab();
            // Builds exactly one Oper for a single independent action, wrapped in its own
            // OperOffsTab. The result has zero entries when the mapper returns null or the type
            // matches no case.
            Oper operModel = null;
            string addrName = null, actionName = null, infoName = null, specifiedFileName = null;

            // The cases mirror BuildWgtActTouch, with two differences: the bit case does not
            // change a Formula address type to Bit, and the word case always uses Usage-based
            // names without the formula-device check.
            switch (actionBase)
            {
                /*基础位数据：标签/功能/地址*/
                case BitSwitchActionData b:
                {
                    operModel = FormulaSwitchHelper.pHdDK1ostg(b, context);
                    addrName = b.Address?
                        .GetAbbreviation(services.GetHmiProjectBuilder(), services.GetAddressLabelService(), 0u, false, "");
                    actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(b.FuncType);
                    infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(b.FuncType);
                    break;
                }

                /*基础字数据：标签/功能/地址*/
                case WordSwitchActionData w:
                {
                    // If Usage is null, reading Usage.FuncType below throws
                    // NullReferenceException; the address alone is guarded by the
                    // null-conditional.
                    operModel = SwitchOperations.ExecuteWordSwitch(w, context);
                    addrName = w.Address?
                        .GetAbbreviation(services.GetHmiProjectBuilder(), services.GetAddressLabelService(), 0u, false, "");
                    actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(w.Usage.FuncType);
                    infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(w.Usage);
                    break;
                }

                /*窗口操作类型*/
                case WindowOperSwitchActionData y:
                {
                    operModel = WindowOperMapper.td8Mpub7IW(y, context);
                    actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(y.FuncType);
                    infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(y.FuncType, GetWindowUniqueId(context, ((BuildContext)context).CurrentWindow));
                    break;
                }
                /*键盘数据*/
                case FunctionKeySwitchActionData f:
                {
                    operModel = SwitchActionMapper.MapSwitchAction(f, context);
                    SwitchFunctionType function = ((SwitchActionBaseData<FunctionKeySwitchActionData>)f).Function;
                    switch (function)
                    {
                        /*键盘功能*/
                        case SwitchFunctionType.KeyboardSign:
                            actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(f.KeyboardFunc.KeyboardFuncType);
                            infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(f.KeyboardFunc.KeyboardFuncType, f.KeyboardFunc.Key);
                            break;
                        case SwitchFunctionType.KeyboardSignSimple:
                            actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(function);
                            infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(function);
                            break;
                        /*系统设置*/
                        case SwitchFunctionType.SystemFunction:
                            actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(f.SystemFunc.SwitchFKeySystemType, f.SystemFunc.ImportExportType);
                            infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(f.SystemFunc.SwitchFKeySystemType, f.SystemFunc.ImportExportType);
                            // Same as the grouped path: the file name's SII5ECOroY value replaces
                            // _delayTm on a non-null Oper, and an empty name stores 0.
                            if (f.SystemFunc.SwitchFKeySystemType == SwitchFKeySystemType.PrintSaveRecipe)
                            {
                                specifiedFileName = f.SystemFunc.SpecifiedFileName;
                                if (operModel != null)
                                    operModel._delayTm = string.IsNullOrEmpty(specifiedFileName) ? 0u : services.SvEntnGY2i().SII5ECOroY(specifiedFileName);
                            }
                            break;
                        case SwitchFunctionType.HideSoftKeyBoard:
                            actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(function);
                            infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(function);
                            break;
                    }
                    break;
                }

                /*数据转移功能数据项设置*/
                case DataTransferSwitchActionData dtso:
                {
                    operModel = SwitchTransferOperFactory.BuildTransferOper(dtso, context);
                    actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(((ISwitchAction)actionBase).Function);
                    infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(((ISwitchAction)actionBase).Function);
                    break;
                }

                /*配方读写操作setting数据*/
                case RecipeTransferSwitchActionData rtsod:
                {
                    operModel = RecipeTransferMapper.BuildRecipeTransferOper(rtsod, context);
                    actionName = OperationRecordInfoUtil.GetSwitchInfoActionName(((ISwitchAction)actionBase).Function);
                    infoName = OperationRecordInfoUtil.GetSwitchInfoInfoName(((ISwitchAction)actionBase).Function);
                    break;
                }
            }

            // Naming and storage match the grouped path exactly: SetBitOn with 29 when any name
            // exists, and 1 for each empty name.
            if (operModel != null)
            {
                if (!string.IsNullOrEmpty(addrName) || !string.IsNullOrEmpty(actionName) || !string.IsNullOrEmpty(infoName)) BitHelper.SetBitOn(ref operModel._flag, 29);

                var nameTable = services.SvEntnGY2i();
                operModel._actionName = string.IsNullOrEmpty(actionName) ? 1u : nameTable.SII5ECOroY(actionName);
                operModel._addrName = string.IsNullOrEmpty(addrName) ? 1u : nameTable.SII5ECOroY(addrName);
                operModel._infoName = string.IsNullOrEmpty(infoName) ? 1u : nameTable.SII5ECOroY(infoName);

                operGrps.References.Add(operModel);
            }

            ((WgtAct)act)._ops = new OperGrps { _ops = operGrps };
        }

        /// <summary>
        /// 创建物件触发条件方法
        /// </summary>
        private static void BuildWgtActTrigger(object context, object act, object actionBase)
        {
            // Only bit and word actions carry RegisterTriggerSettings. Any other action type
            // leaves _trig, _delay and the delay flag untouched.
            BitSwitchActionData bitSwitchActionData = actionBase as BitSwitchActionData;
            if (bitSwitchActionData != null)
            {
                // Non-independent actions return without a trigger. CreateSwitchActionTable only
                // passes independent actions here, so this check matters to any other caller.
                if (((ISwitchAction)actionBase).ExecutionCondition != SwitchExecutionConditionType.IndependentIdelAction)
                    return;

                ((WgtAct)act)._trig = BuildCondTrig(context, bitSwitchActionData.RegisterTriggerSettings);
                // With UseDelay, 65536 is ORed into the flag that CreateSwitchActionTable set to
                // 769, giving 66305, and DelayTime is copied into _delay after a cast to uint.
                if (bitSwitchActionData.RegisterTriggerSettings.UseDelay)
                {
                    ((WgtAct)act)._flag |= 65536u;
                    ((WgtAct)act)._delay = (uint)bitSwitchActionData.RegisterTriggerSettings.DelayTime;
                }
                return;
            }

            // The word branch mirrors the bit branch above, differing only in which
            // RegisterTriggerSettings it reads.
            WordSwitchActionData wordSwitchActionData = actionBase as WordSwitchActionData;
            if (wordSwitchActionData != null)
            {
                if (((ISwitchAction)actionBase).ExecutionCondition != SwitchExecutionConditionType.IndependentIdelAction)
                    return;

                ((WgtAct)act)._trig = BuildCondTrig(context, wordSwitchActionData.RegisterTriggerSettings);
                if (wordSwitchActionData.RegisterTriggerSettings.UseDelay)
                {
                    ((WgtAct)act)._flag |= 65536u;
                    ((WgtAct)act)._delay = (uint)wordSwitchActionData.RegisterTriggerSettings.DelayTime;
                }
            }
        }

        /// <summary>
        /// 生成触发条件
        /// </summary>
        private static CondTrig BuildCondTrig(object context, object triggerConditionData)
        {
            // The hard cast requires a SwitchTriggerConditionData; anything else throws
            // InvalidCastException.
            SwitchTriggerConditionData settings = (SwitchTriggerConditionData)triggerConditionData;
            var services = ((BuildContext)context).Services;
            CondTrig result = new CondTrig();

            // The low bits of _flag encode the condition kind: 0 for Bit, 1 for Word, 2 for Logic,
            // 3 for HighLevel and 4 for LowLevel. An unlisted TriggerCondition throws
            // ArgumentOutOfRangeException.
            switch (settings.TriggerCondition)
            {
                case TriggerCondition.Bit:
                    {
                        result._flag |= 0u;
                        // Bit triggers add a mode value: 16 for OFF, 32 for ON, and 48 for ONOFF,
                        // which is 16 plus 32. For example, a Bit condition in ON mode without
                        // AutoReset yields flag 32.
                        switch (settings.TriggerMode)
                        {
                            case TriggerMode.OFF:
                                result._flag |= 16u;
                                // AutoReset is honoured only for the single-edge modes OFF and ON;
                                // ONOFF ignores it.
                                if (settings.AutoReset)
                                {
                                    BitHelper.SetBitOn(ref result._flag, 7);
                                }
                                break;
                            case TriggerMode.ON:
                                result._flag |= 32u;
                                if (settings.AutoReset)
                                {
                                    BitHelper.SetBitOn(ref result._flag, 7);
                                }
                                break;
                            case TriggerMode.ONOFF:
                                result._flag |= 48u;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        break;
                    }
                case TriggerCondition.Word:
                    {
                        result._flag |= 1u;
                        break;
                    }
                case TriggerCondition.Logic:
                    {
                        result._flag |= 2u;
                        break;
                    }
                case TriggerCondition.HighLevel:
                    {
                        result._flag |= 3u;
                        break;
                    }
                case TriggerCondition.LowLevel:
                    {
                        result._flag |= 4u;
                        break;
                    }
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Only Bit and Word conditions receive an _x address, each built from its own address
            // field. The Logic, HighLevel and LowLevel kinds leave _x unset.
            if (settings.TriggerCondition == TriggerCondition.Bit)
            {
                result._x = RegisterAddressBuilder.TQXmrQZSqM(settings.TriggerBitAddress, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater(), false);
            }
            else if (settings.TriggerCondition == TriggerCondition.Word)
            {
                result._x = RegisterAddressBuilder.TQXmrQZSqM(settings.TriggerWordAddress, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater(), false);
            }

            // Only a Logic condition gets a _logic table, converted from LogicControlCondition's
            // items using the same service set as the address builds above.
            if (settings.TriggerCondition == TriggerCondition.Logic)
            {
                result._logic = ConditionConverter.ToLogicConditionTable(settings.LogicControlCondition.LogicConditionItems, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater());
            }

            // HighLevel and LowLevel results carry only their flag value.
            return result;
        }

        #region func
        /// <summary>
        /// 获取窗口uniqueId
        /// </summary>
        private static int GetWindowUniqueId(object context, Guid windowId)
        {
            // Falls back to 0 when windowId is Guid.Empty, when the window manager does not know
            // the id, or when no record is found.
            int orderId = 0;

            Guid emptyId = Guid.Empty;
            // The Empty check and the Exists check both run before the data lookup, so that lookup
            // is attempted only for a window the manager reports as existing.
            if (emptyId.Equals(windowId) == false && ((BuildContext)context).Services.GetWindowManager().Exists(windowId))
            {
                // The record is fetched using the Guid's string form, and the value returned is
                // its OrderId.
                WindowsInfo windowsInfo = OperationRecordDAL.GetWindowInfoByUniqueId(windowId.ToString());
                if (windowsInfo != null)
                    orderId = windowsInfo.OrderId;
            }

            return orderId;
        }
        #endregion func
    }
}

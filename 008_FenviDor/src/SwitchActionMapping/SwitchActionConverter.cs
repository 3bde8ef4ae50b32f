/*
 * Turns a switch part's settings into an ActionBundle of SwitchActionTarget entries. Each entry
 * carries a numeric action code, a list of converted action items and, for conditional actions,
 * trigger settings and an optional delay. BuildSwitchActions splits the settings' action list by
 * execution condition, merges normal actions of the same SwitchActionType into one target, and
 * gives each conditional action a target of its own. Conversion of each action type is handed to
 * the bit, word, window, function-key, data-transfer and recipe-transfer converters, while
 * CreateTriggerSettings encodes the trigger condition into flag bits and attaches an address or a
 * compiled logic condition. The small NoInlining methods further down only cast their object
 * arguments to the expected model types and read or forward one value, so an argument of the wrong
 * type fails with InvalidCastException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Containers;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.BitSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.RecipeTransferSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WindowOperSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using SwitchWordActions;

namespace SwitchActionMapping
{
    /// <summary>
    /// Stateless: every member is static and works only on its arguments, so no setup is needed
    /// before calling BuildSwitchActions.
    /// </summary>
    static class SwitchActionConverter
    {
        /// <summary>
        /// Declared as an extension on object, so it can be called on any value, but settings must
        /// be a SwitchSettingsData for the casts in IsSwitchEnabled and GetActionList to succeed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ActionBundle BuildSwitchActions(this object settings, object context)
        {
            // A disabled switch yields null rather than an empty bundle, so callers must handle a
            // null result.
            ActionBundle bundle = null;
            if (!IsSwitchEnabled(settings))
            {
                return bundle;
            }

            bundle = new ActionBundle();
            // This query is lazy: it runs only when the second loop starts, after all grouped
            // targets have been added, and it reads the action list a second time. Every element
            // must implement ISwitchAction, or the cast in GetExecutionCondition throws.
            IEnumerable<ISwitchActionBase> conditionActions = ((IEnumerable<ISwitchActionBase>)GetActionList(settings)).Where(x => GetExecutionCondition(x) == SwitchExecutionConditionType.Condition);
            // Groups come out in the order each SwitchActionType first appears. For example, three
            // SetBit actions and one ChangeScreen action give two groups and two targets, with the
            // SetBit target holding three items. An action whose condition is neither Normal nor
            // Condition falls into neither query and produces nothing.
            List<IGrouping<SwitchActionType, ISwitchActionBase>> groups = ((IEnumerable<ISwitchActionBase>)GetActionList(settings)).Where(x => GetExecutionCondition(x) == SwitchExecutionConditionType.Normal).GroupBy(x => ((ISwitchAction)x).Action).ToList();

            // Grouped targets are added to the bundle before any conditional target, so in
            // GetItems() the normal actions come first.
            foreach (IGrouping<SwitchActionType, ISwitchActionBase> group in groups)
            {
                SwitchActionTarget groupTarget = new SwitchActionTarget();
                // Adding the target before filling it is fine: SwitchActionTarget is a reference
                // type (its properties are assigned through casts from object), so the later calls
                // change the same instance that is already in the list.
                bundle.GetItems().Add(groupTarget);
                ApplyActionType(groupTarget, group);
                FillGroupedActionItems(context, groupTarget, group);
            }

            // Trigger and delay settings are stored per target, so each conditional action gets
            // its own target instead of sharing one by type.
            foreach (ISwitchActionBase action in conditionActions)
            {
                SwitchActionTarget target = new SwitchActionTarget();
                bundle.GetItems().Add(target);
                // The code must be set before ApplyTriggerSettings, which ORs the delay flag
                // 0x10000 into it; setting it afterwards would wipe that flag.
                target.ActionCode = 0x301;
                FillActionItems(context, target, action);
                ApplyTriggerSettings(context, target, action);
            }

            return bundle;
        }

        /// <summary>
        /// Sets the target's ActionCode from the group key. When the group's first element is a
        /// Condition action, the code is 0x301, the same value BuildSwitchActions gives to its
        /// per-action targets.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void ApplyActionType(object target, IGrouping<SwitchActionType, ISwitchActionBase> group)
        {
            // A group from GroupBy always has at least one element, so First() does not throw
            // here.
            if (((ISwitchAction)group.First()).ExecutionCondition == SwitchExecutionConditionType.Condition)
            {
                ((SwitchActionTarget)target).ActionCode = 0x301;
                return;
            }

            // Screen and recipe-set changes use codes 0x1 to 0x3, and register and operation
            // actions use the 0x2xx range; for example, SetWord gives 0x202.
            switch (group.Key)
            {
                case SwitchActionType.ChangeRecipeSet:
                    ((SwitchActionTarget)target).ActionCode = 0x3;
                    break;
                case SwitchActionType.ChangeScreen:
                    ((SwitchActionTarget)target).ActionCode = 0x1;
                    break;
                case SwitchActionType.ChangeSecondLeverScreen:
                    ((SwitchActionTarget)target).ActionCode = 0x2;
                    break;
                case SwitchActionType.DataTransfer:
                    ((SwitchActionTarget)target).ActionCode = 0x206;
                    break;
                case SwitchActionType.SetBit:
                    ((SwitchActionTarget)target).ActionCode = 0x201;
                    break;
                case SwitchActionType.SetWord:
                    ((SwitchActionTarget)target).ActionCode = 0x202;
                    break;
                case SwitchActionType.SetWordBit:
                    ((SwitchActionTarget)target).ActionCode = 0x203;
                    break;
                case SwitchActionType.ProgramFunctionKey:
                    ((SwitchActionTarget)target).ActionCode = 0x205;
                    break;
                case SwitchActionType.WindowOperation:
                    ((SwitchActionTarget)target).ActionCode = 0x204;
                    break;
                // Any other key, including a SwitchActionType value with no case here, stops the
                // build with InvalidOperationException, whose message ends with the key.
                default: throw new InvalidOperationException("SwitchActionType数据异常" + group.Key);
            }
        }

        /// <summary>
        /// Converts every action of one group into an item in a fresh Registry, then replaces the
        /// target's Actions with it, so any earlier Actions value on the target is lost. Type tests
        /// run in a fixed order and the first match wins. An action matching none of the six types
        /// adds nothing and raises no error.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void FillGroupedActionItems(object context, object target, IGrouping<SwitchActionType, ISwitchActionBase> group)
        {
            Registry items = new Registry();
            // Items keep the group's enumeration order, which GroupBy takes from the original
            // action list.
            foreach (ISwitchActionBase action in group)
            {
                BitSwitchActionData bitAction = action as BitSwitchActionData;
                if (bitAction != null)
                {
                    items.GetItems().Add(BitActionConverter.Convert(bitAction, context));
                    continue;
                }

                WordSwitchActionData wordAction = action as WordSwitchActionData;
                if (wordAction != null)
                {
                    items.GetItems().Add(SwitchWordTranslator.BuildWordInstruction(wordAction, context));
                    continue;
                }

                WindowOperSwitchActionData windowAction = action as WindowOperSwitchActionData;
                if (windowAction != null)
                {
                    items.GetItems().Add(WindowOperActionConverter.Convert(windowAction, context));
                    continue;
                }

                FunctionKeySwitchActionData functionKeyAction = action as FunctionKeySwitchActionData;
                if (functionKeyAction != null)
                {
                    items.GetItems().Add(FunctionKeyActionConverter.Convert(functionKeyAction, context));
                    continue;
                }

                DataTransferSwitchActionData dataTransferAction = action as DataTransferSwitchActionData;
                if (dataTransferAction != null)
                {
                    items.GetItems().Add(DataTransferActionConverter.Convert(dataTransferAction, context));
                    continue;
                }

                RecipeTransferSwitchActionData recipeTransferAction = action as RecipeTransferSwitchActionData;
                if (recipeTransferAction != null)
                {
                    items.GetItems().Add(RecipeTransferActionConverter.Convert(recipeTransferAction, context));
                }
            }

            ((SwitchActionTarget)target).Actions = new ActionListWrapper() { Items = items };
        }

        /// <summary>
        /// Works like FillGroupedActionItems but for a single conditional action. The target's
        /// Actions receives a one-element Registry, or an empty one when the action is none of the
        /// six types. Results come through the Convert wrappers as object and are cast to
        /// ActionItem, so a converter returning any other type throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void AddActionItem(object context, object target, object action)
        {
            Registry items = new Registry();
            BitSwitchActionData bitAction = action as BitSwitchActionData;
            if (bitAction != null)
            {
                items.GetItems().Add((ActionItem)ConvertBitAction(bitAction, context));
            }
            else
            {
                WordSwitchActionData wordAction = action as WordSwitchActionData;
                if (wordAction != null)
                {
                    items.GetItems().Add((ActionItem)ConvertWordAction(wordAction, context));
                }
                else
                {
                    WindowOperSwitchActionData windowAction = action as WindowOperSwitchActionData;
                    if (windowAction != null)
                    {
                        items.GetItems().Add((ActionItem)ConvertWindowOperAction(windowAction, context));
                    }
                    else
                    {
                        FunctionKeySwitchActionData functionKeyAction = action as FunctionKeySwitchActionData;
                        if (functionKeyAction != null)
                        {
                            items.GetItems().Add((ActionItem)ConvertFunctionKeyAction(functionKeyAction, context));
                        }
                        else
                        {
                            DataTransferSwitchActionData dataTransferAction = action as DataTransferSwitchActionData;
                            if (dataTransferAction != null)
                            {
                                items.GetItems().Add((ActionItem)ConvertDataTransferAction(dataTransferAction, context));
                            }
                            else
                            {
                                RecipeTransferSwitchActionData recipeTransferAction = action as RecipeTransferSwitchActionData;
                                if (recipeTransferAction != null)
                                {
                                    items.GetItems().Add((ActionItem)ConvertRecipeTransferAction(recipeTransferAction, context));
                                }
                            }
                        }
                    }
                }
            }

            ((SwitchActionTarget)target).Actions = new ActionListWrapper() { Items = items };
        }

        /// <summary>
        /// Adds trigger settings and an optional delay to a conditional target. Only bit and word
        /// actions are read for RegisterTriggerSettings. Every other action type, and any bit or
        /// word action whose condition is not Condition, leaves the target unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void ApplyConditionSettings(object context, object target, object action)
        {
            BitSwitchActionData bitAction = action as BitSwitchActionData;
            if (bitAction != null)
            {
                if (GetExecutionCondition(action) != SwitchExecutionConditionType.Condition)
                {
                    return;
                }

                ((SwitchActionTarget)target).TriggerSettings = (TriggerSettingsResult)BuildTriggerCondition(context, GetBitRegisterTriggerSettings(bitAction));
                // With UseDelay set, 0x10000 is ORed over the existing code, so 0x301 becomes
                // 0x10301, and DelayTime is copied from the same trigger settings. Without it, the
                // target keeps the trigger settings but no delay.
                if (!GetUseDelay(GetBitRegisterTriggerSettings(bitAction)))
                {
                    return;
                }

                ((SwitchActionTarget)target).ActionCode = ((SwitchActionTarget)target).ActionCode | 0x10000;
                ((SwitchActionTarget)target).DelayTime = (uint)GetDelayTime(GetBitRegisterTriggerSettings(bitAction));
                return;
            }

            // The word branch repeats the bit branch step for step, reading the trigger settings
            // from WordSwitchActionData instead.
            WordSwitchActionData wordAction = action as WordSwitchActionData;
            if (wordAction == null)
            {
                return;
            }

            if (GetExecutionCondition(action) != SwitchExecutionConditionType.Condition)
            {
                return;
            }

            ((SwitchActionTarget)target).TriggerSettings = (TriggerSettingsResult)BuildTriggerCondition(context, GetWordRegisterTriggerSettings(wordAction));
            if (!GetUseDelay(GetWordRegisterTriggerSettings(wordAction)))
            {
                return;
            }

            ((SwitchActionTarget)target).ActionCode = ((SwitchActionTarget)target).ActionCode | 0x10000;
            ((SwitchActionTarget)target).DelayTime = (uint)GetDelayTime(GetWordRegisterTriggerSettings(wordAction));
        }

        /// <summary>
        /// Encodes a SwitchTriggerConditionData into a TriggerSettingsResult. The condition type,
        /// and for Bit the edge mode, go into Flags. An Address or a compiled Condition is attached
        /// depending on the condition.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static TriggerSettingsResult CreateTriggerSettings(object context, object triggerSettings)
        {
            TriggerSettingsResult result = new TriggerSettingsResult();
            // The condition selects the low code: Bit 0, Word 1, LogicCondition 2, ScreenOpened 3,
            // Always 4. Any other value throws ArgumentOutOfRangeException before anything else is
            // filled in.
            switch (GetTriggerCondition(triggerSettings))
            {
                case TriggerCondition.Bit:
                    // ORing 0 changes nothing; a Bit trigger is marked by having no condition
                    // code, and its edge mode is added on top.
                    result.Flags |= 0;
                    // The edge mode adds 16 for Up, 32 for Down and 48 for both, so a rising-edge
                    // Bit trigger with AutoReset off ends with Flags 0 | 16 = 16. AutoReset is
                    // applied only for Up and Down; UpDown ignores it, and an unknown mode throws.
                    switch (GetTriggerMode(triggerSettings))
                    {
                        case TriggerMode.Up:
                            result.Flags |= 16;
                            if (GetAutoReset(triggerSettings))
                            {
                                // SetBitOn takes Flags by reference, so it changes the result's
                                // field in place.
                                Torvoto.BitHelper.SetBitOn(ref result.Flags, 7);
                            }
                            break;
                        case TriggerMode.Down:
                            result.Flags |= 32;
                            if (GetAutoReset(triggerSettings))
                            {
                                Torvoto.BitHelper.SetBitOn(ref result.Flags, 7);
                            }
                            break;
                        case TriggerMode.UpDown:
                            result.Flags |= 48;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    break;
                case TriggerCondition.Word:
                    result.Flags |= 1;
                    break;
                case TriggerCondition.LogicCondition:
                    result.Flags |= 2;
                    break;
                case TriggerCondition.ScreenOpened:
                    result.Flags |= 3;
                    break;
                case TriggerCondition.Always:
                    result.Flags |= 4;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Bit and Word triggers each resolve only their own address field through
            // AddressResolver, along with the four sources from the context's BuildServices. A Bit
            // trigger therefore never reads TriggerWordAddress.
            if (GetTriggerCondition(triggerSettings) == TriggerCondition.Bit)
            {
                result.Address = BuildTriggerDataSettings(GetTriggerBitAddress(triggerSettings), GetCounterSource(GetServices(context)), GetTimerSource(GetServices(context)), GetResetSource(GetServices(context)), GetPresetSource(GetServices(context)));
            }
            else if (GetTriggerCondition(triggerSettings) == TriggerCondition.Word)
            {
                result.Address = BuildTriggerDataSettings(GetTriggerWordAddress(triggerSettings), GetCounterSource(GetServices(context)), GetTimerSource(GetServices(context)), GetResetSource(GetServices(context)), GetPresetSource(GetServices(context)));
            }

            // Only LogicCondition triggers get a compiled condition. ScreenOpened and Always carry
            // only their Flags code, and Address and Condition keep whatever the constructor set.
            if (GetTriggerCondition(triggerSettings) == TriggerCondition.LogicCondition)
            {
                // The logic items are compiled with the same four sources used for addresses, and
                // each source is read again from the context for this call.
                result.Condition = LogicConditionCompiler.Build((IEnumerable<LogicConditionItemData>)GetLogicConditionItems(GetLogicControlCondition(triggerSettings)), GetCounterSource(GetServices(context)), GetTimerSource(GetServices(context)), GetResetSource(GetServices(context)), GetPresetSource(GetServices(context)));
            }

            return result;
        }

        #region Switch元件包裹器

        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool IsSwitchEnabled(object settings)
        {
            return ((SwitchSettingsData)settings).UseSwitch;
        }

        /// <summary>
        /// Returned as object; BuildSwitchActions casts it to IEnumerable&lt;ISwitchActionBase&gt;,
        /// so the list must implement that interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetActionList(object settings)
        {
            return ((SwitchSettingsData)settings).ActionList;
        }

        #endregion

        /// <summary>
        /// Forwards to AddActionItem. It touches only Actions, while ApplyTriggerSettings touches
        /// TriggerSettings, ActionCode and DelayTime.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void FillActionItems(object context, object target, object action)
        {
            AddActionItem(context, target, action);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void ApplyTriggerSettings(object context, object target, object action)
        {
            ApplyConditionSettings(context, target, action);
        }

        /// <summary>
        /// Each Convert wrapper passes the action and context unchanged to its own converter and
        /// returns the result as object; AddActionItem casts it to ActionItem.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object ConvertBitAction(object action, object context)
        {
            return BitActionConverter.Convert(action, context);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static object ConvertWordAction(object action, object context)
        {
            return SwitchWordTranslator.BuildWordInstruction(action, context);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static object ConvertWindowOperAction(object action, object context)
        {
            return WindowOperActionConverter.Convert(action, context);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static object ConvertFunctionKeyAction(object action, object context)
        {
            return FunctionKeyActionConverter.Convert(action, context);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static object ConvertDataTransferAction(object action, object context)
        {
            return DataTransferActionConverter.Convert(action, context);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static object ConvertRecipeTransferAction(object action, object context)
        {
            return RecipeTransferActionConverter.Convert(action, context);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static SwitchExecutionConditionType GetExecutionCondition(object action)
        {
            return ((ISwitchAction)action).ExecutionCondition;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetBitRegisterTriggerSettings(object action)
        {
            return ((BitSwitchActionData)action).RegisterTriggerSettings;
        }

        /// <summary>
        /// Returns the TriggerSettingsResult as object; ApplyConditionSettings casts it back when
        /// assigning TriggerSettings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object BuildTriggerCondition(object context, object triggerSettings)
        {
            return CreateTriggerSettings(context, triggerSettings);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool GetUseDelay(object triggerSettings)
        {
            return ((SwitchTriggerConditionData)triggerSettings).UseDelay;
        }

        /// <summary>
        /// Returned as int; ApplyConditionSettings converts it to uint when storing DelayTime.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static int GetDelayTime(object triggerSettings)
        {
            return ((SwitchTriggerConditionData)triggerSettings).DelayTime;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetWordRegisterTriggerSettings(object action)
        {
            return ((WordSwitchActionData)action).RegisterTriggerSettings;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static TriggerCondition GetTriggerCondition(object triggerSettings)
        {
            return ((SwitchTriggerConditionData)triggerSettings).TriggerCondition;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static TriggerMode GetTriggerMode(object triggerSettings)
        {
            return ((SwitchTriggerConditionData)triggerSettings).TriggerMode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool GetAutoReset(object triggerSettings)
        {
            return ((SwitchTriggerConditionData)triggerSettings).AutoReset;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetTriggerBitAddress(object triggerSettings)
        {
            return ((SwitchTriggerConditionData)triggerSettings).TriggerBitAddress;
        }

        /// <summary>
        /// Reads Services from the context, which must be an Options.BuildContext.
        /// CreateTriggerSettings calls this once for each source it passes on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetServices(object context)
        {
            return ((Options.BuildContext)context).Services;
        }

        /// <summary>
        /// The four sources always travel together to AddressResolver and LogicConditionCompiler,
        /// in the order counter, timer, reset, preset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetCounterSource(object services)
        {
            return ((BuildServices)services).CounterSource;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetTimerSource(object services)
        {
            return ((BuildServices)services).TimerSource;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetResetSource(object services)
        {
            return ((BuildServices)services).ResetSource;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetPresetSource(object services)
        {
            return ((BuildServices)services).PresetSource;
        }

        /// <summary>
        /// Forwards an address and the four sources to AddressResolver.Resolve; the result becomes
        /// TriggerSettingsResult.Address.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object BuildTriggerDataSettings(object address, object counterSource, object timerSource, object resetSource, object presetSource)
        {
            return AddressResolver.Resolve(address, counterSource, timerSource, resetSource, presetSource);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetTriggerWordAddress(object triggerSettings)
        {
            return ((SwitchTriggerConditionData)triggerSettings).TriggerWordAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetLogicControlCondition(object triggerSettings)
        {
            return ((SwitchTriggerConditionData)triggerSettings).LogicControlCondition;
        }

        /// <summary>
        /// Returned as object; CreateTriggerSettings casts it to
        /// IEnumerable&lt;LogicConditionItemData&gt; before compiling.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static object GetLogicConditionItems(object logicControlCondition)
        {
            return ((LogicControlConditionData)logicControlCondition).LogicConditionItems;
        }
    }
}

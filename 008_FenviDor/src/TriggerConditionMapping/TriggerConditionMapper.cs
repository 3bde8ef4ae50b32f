/*
 * Converts a touch source model into a CondTrig record for the sequencer. A first switch packs the
 * trigger condition code into _flag and, only for BitStatus, the trigger mode and auto-reset bits
 * as well. Unknown conditions or modes throw before anything else runs. The condition then picks
 * at most one more field: a compiled bit or word address in _x, or a condition logic table in
 * _logic, each built from the same five services taken from the context.
 */
using System;
using AddressCompiler;
using BuildContexts;
using BuildServices;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Components.Parts.TouchSourcePart;

namespace TriggerConditionMapping
{
    /// <summary>
    /// TouchSourceGenericModelの拡張メソッド集
    /// </summary>
    internal static class TriggerConditionMapper
    {
        /// <summary>
        /// シーケンサ計算処理用データへと変換する
        /// </summary>
        public static CondTrig BuildCondTrig(this object touchSourceGenericModel, object context)
        {
            // Starts with _flag, _x and _logic at their defaults; every branch below ORs bits into
            // _flag rather than assigning it.
            var trigger = new CondTrig();

            // Condition codes fill the low three bits: BitStatus 0, WordValue 1, Condition 2,
            // WindowsOpened 3, WindowsClosed 4.
            switch (((TouchSourceGenericModel) touchSourceGenericModel).TriggerCondition)
            {
                case TriggerCondition.BitStatus:
                    // Condition BitStatus has code 0, so only the mode and auto-reset bits can appear in
                    // the flag.
                    trigger._flag |= 0;
                    switch (((TouchSourceGenericModel) touchSourceGenericModel).TriggerMode)
                    {
                        case TriggerMode.OffToOn:
                            // Mode codes sit at bits 4 and 5, clear of the condition code bits.
                            trigger._flag |= 16;
                            // For example, OffToOn with AutoReset gives 16 | 128 = 144.
                            if (((TouchSourceGenericModel) touchSourceGenericModel).AutoReset == true)
                                Torvoto.BitHelper.SetBitOn(ref trigger._flag, 7);
                            break;

                        case TriggerMode.OnToOff:
                            trigger._flag |= 32;
                            if (((TouchSourceGenericModel) touchSourceGenericModel).AutoReset == true)
                                Torvoto.BitHelper.SetBitOn(ref trigger._flag, 7);
                            break;

                        // OnOff never sets the auto-reset bit, whatever AutoReset holds.
                        case TriggerMode.OnOff:
                            // 48 is 16 | 32, so both mode bits are set together.
                            trigger._flag |= 48;
                            break;

                        default:
                            // Throws for any mode other than OffToOn, OnToOff or OnOff.
                            throw new ArgumentOutOfRangeException();
                    }
                    break;

                case TriggerCondition.WordValue:
                    // WordValue carries no mode or auto-reset bits, so its flag is exactly 1.
                    trigger._flag |= 1;
                    break;

                case TriggerCondition.Condition:
                    trigger._flag |= 2;
                    break;

                // Window conditions set only the code and skip both address and logic building, so
                // context is never cast for them.
                case TriggerCondition.WindowsOpened:
                    trigger._flag |= 3;
                    break;

                case TriggerCondition.WindowsClosed:
                    trigger._flag |= 4;
                    break;

                // Thrown before any address work, so an unknown condition never touches context.
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Only BitStatus (bit address) and WordValue (word address) resolve _x; the other conditions
            // leave it at its default.
            if (((TouchSourceGenericModel) touchSourceGenericModel).TriggerCondition == TriggerCondition.BitStatus)
            {
                // Compiles the bit address with the register table, project, address label, tag
                // library and session cache services from context; a context that is not an
                // IBuildContext throws InvalidCastException here.
                trigger._x = RegisterCompiler.BuildAddressValue(((TouchSourceGenericModel) touchSourceGenericModel).TriggerBitAddress, ((IBuildContext) context).Services.RegisterTableService(), ((IBuildContext) context).Services.HmiProjectService(), ((IBuildContext) context).Services.AddressLabelService(), ((IBuildContext) context).Services.DeviceTagLibraryService(), ((IBuildContext) context).Services.SessionCache());
            }
            else if (((TouchSourceGenericModel) touchSourceGenericModel).TriggerCondition == TriggerCondition.WordValue)
            {
                // Same compile as above but from the word address, so _x holds a word location for
                // WordValue.
                trigger._x = RegisterCompiler.BuildAddressValue(((TouchSourceGenericModel) touchSourceGenericModel).TriggerWordAddress, ((IBuildContext) context).Services.RegisterTableService(), ((IBuildContext) context).Services.HmiProjectService(), ((IBuildContext) context).Services.AddressLabelService(), ((IBuildContext) context).Services.DeviceTagLibraryService(), ((IBuildContext) context).Services.SessionCache());
            }

            // Only Condition builds _logic from TriggerConditions; every other condition leaves it at
            // its default.
            if (((TouchSourceGenericModel) touchSourceGenericModel).TriggerCondition == TriggerCondition.Condition)
            {
                // TriggerConditions is read only in this branch, so its content is ignored for
                // every other condition.
                trigger._logic = ConditionFactory.ConditionLogicExtensions.ToCondLogicOffsTab(((TouchSourceGenericModel) touchSourceGenericModel).TriggerConditions, ((IBuildContext) context).Services.RegisterTableService(), ((IBuildContext) context).Services.HmiProjectService(), ((IBuildContext) context).Services.AddressLabelService(), ((IBuildContext) context).Services.DeviceTagLibraryService(), ((IBuildContext) context).Services.SessionCache());
            }

            return trigger;
        }
    }
}

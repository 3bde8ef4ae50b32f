/*
 * Turns a touch-source model into a CondTrig by packing its trigger condition into _flag. For WAIT
 * it also packs the trigger mode and the auto-reset option. It then attaches the data that
 * condition needs: WAIT and Rising get a variable in _x built by RegisterAddressBuilder, and
 * FALLING gets a condition logic table in _logic. Each branch passes the same five services from
 * the build context, fetched in the same order. An enum value outside the handled cases throws
 * instead of returning a partly filled trigger.
 */
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Components.Parts.TouchSourcePart;
using System;

namespace TriggerMapping
{
    static class TriggerConditionBuilder
    {
        public static CondTrig BuildTriggerCondition(this object model, object context)
        {
            CondTrig trigger = default(CondTrig);
            trigger = new CondTrig();
            // The model must be a TouchSourceGenericModel; any other object fails this cast with
            // InvalidCastException before anything is built.
            TriggerCondition condition = ((TouchSourceGenericModel)model).TriggerCondition;
            // The condition takes the low bits of _flag as a code from 0 to 4, for example
            // ExtensionTime gives 3 and Logic gives 4.
            switch (condition)
            {
                case TriggerCondition.WAIT:
                    {
                        trigger._flag |= 0;
                        // Only WAIT reads the trigger mode, whose code lands in the 16 and 32 bits
                        // above the condition code, so WordAddr gives 48.
                        switch (((TouchSourceGenericModel)model).TriggerMode)
                        {
                            case TriggerMode.BitAddr:
                                {
                                    trigger._flag |= 16;
                                    // Auto-reset applies only to the two bit modes, so a
                                    // word-address trigger never asks for bit 7.
                                    if (((TouchSourceGenericModel)model).AutoReset)
                                    {
                                        Torvoto.BitHelper.SetBitOn(ref trigger._flag, 7);
                                    }
                                    break;
                                }
                            case TriggerMode.ContactBitAddr:
                                {
                                    trigger._flag |= 32;
                                    if (((TouchSourceGenericModel)model).AutoReset)
                                    {
                                        Torvoto.BitHelper.SetBitOn(ref trigger._flag, 7);
                                    }
                                    break;
                                }
                            case TriggerMode.WordAddr:
                                {
                                    trigger._flag |= 48;
                                    break;
                                }
                            // A mode outside the three handled ones throws, so a WAIT trigger
                            // never leaves without mode bits.
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        break;
                    }
                case TriggerCondition.Rising:
                    {
                        trigger._flag |= 1;
                        break;
                    }
                case TriggerCondition.FALLING:
                    {
                        trigger._flag |= 2;
                        break;
                    }
                case TriggerCondition.ExtensionTime:
                    {
                        trigger._flag |= 3;
                        break;
                    }
                case TriggerCondition.Logic:
                    {
                        trigger._flag |= 4;
                        break;
                    }
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // The context is cast to BuildContext only in these branches, so ExtensionTime and
            // Logic triggers never touch it and keep _x and _logic as constructed.
            if (condition == TriggerCondition.WAIT)
            {
                // WAIT builds its variable from the bit address, while the Rising branch below
                // uses the word address.
                trigger._x = (Var)VariableFactories.RegisterAddressBuilder.BuildVariable(
                    ((TouchSourceGenericModel)model).TriggerBitAddress,
                    ((BuildContexts.BuildContext)context).Services.GetTempStore(),
                    ((BuildContexts.BuildContext)context).Services.GetHmiProjectBuilder(),
                    ((BuildContexts.BuildContext)context).Services.GetAddressLabelService(),
                    ((BuildContexts.BuildContext)context).Services.GetDeviceService(),
                    ((BuildContexts.BuildContext)context).Services.GetTagLibraryUpdater());
            }
            else if (condition == TriggerCondition.Rising)
            {
                trigger._x = (Var)VariableFactories.RegisterAddressBuilder.BuildVariable(
                    ((TouchSourceGenericModel)model).TriggerWordAddress,
                    ((BuildContexts.BuildContext)context).Services.GetTempStore(),
                    ((BuildContexts.BuildContext)context).Services.GetHmiProjectBuilder(),
                    ((BuildContexts.BuildContext)context).Services.GetAddressLabelService(),
                    ((BuildContexts.BuildContext)context).Services.GetDeviceService(),
                    ((BuildContexts.BuildContext)context).Services.GetTagLibraryUpdater());
            }
            // This test stands apart from the chain above; only FALLING fills _logic, from the
            // model's TriggerConditions.
            if (condition == TriggerCondition.FALLING)
            {
                trigger._logic = ConditionConversion.ConditionConverter.ToCondLogicTable(
                    ((TouchSourceGenericModel)model).TriggerConditions,
                    ((BuildContexts.BuildContext)context).Services.GetTempStore(),
                    ((BuildContexts.BuildContext)context).Services.GetHmiProjectBuilder(),
                    ((BuildContexts.BuildContext)context).Services.GetAddressLabelService(),
                    ((BuildContexts.BuildContext)context).Services.GetDeviceService(),
                    ((BuildContexts.BuildContext)context).Services.GetTagLibraryUpdater());
            }
            // For example, WAIT with ContactBitAddr and AutoReset off returns _flag 32, with _x
            // built from TriggerBitAddress.
            return trigger;
        }
    }
}

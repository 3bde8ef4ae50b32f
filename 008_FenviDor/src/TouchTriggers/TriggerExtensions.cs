/*
 * Turns a touch-source model's trigger settings into a PartFlags value. The trigger condition is
 * packed into zjM4mw0R8F, and for bit triggers so are the mode and the auto-reset choice. The
 * address or condition list the trigger needs is then resolved with the services taken from the
 * second argument. BuildTriggerSetting does all of this work, while the small accessors beside it
 * each cast an object argument and read one property. So the first argument must be a
 * TouchSourceGenericModel and the second a ServiceContext whose Services is a
 * ConfigModels.ServiceContainer, or a cast throws InvalidCastException.
 */
using System;

namespace TouchTriggers
{
    static class TriggerExtensions
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static PartFlags BuildTriggerSetting(this object a, object b)
        {
            PartFlags e = new PartFlags();
            FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition g = GetTriggerCondition(a);
            // The low bits of zjM4mw0R8F hold the condition as 0 to 4. Any other enum value throws
            // ArgumentOutOfRangeException before any address is resolved.
            switch (g)
            {
                case FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition.Bit:
                    // Bit adds 0 to the low bits, so a bit trigger differs from the others only by
                    // the mode bits set below.
                    e.zjM4mw0R8F |= 0u;
                    FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode i = GetTriggerMode(a);
                    // The mode goes in above the condition as 16, 32 or 48. For example, Off with
                    // AutoReset gives 32 and then asks BitHelper.SetBitOn to turn on bit 7. Change
                    // ignores AutoReset, and an unknown mode throws ArgumentOutOfRangeException.
                    switch (i)
                    {
                        case FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode.On:
                            e.zjM4mw0R8F |= 16u;
                            if (GetAutoReset(a))
                            {
                                Torvoto.BitHelper.SetBitOn(ref e.zjM4mw0R8F, 7);
                            }
                            break;
                        case FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode.Off:
                            e.zjM4mw0R8F |= 32u;
                            if (GetAutoReset(a))
                            {
                                Torvoto.BitHelper.SetBitOn(ref e.zjM4mw0R8F, 7);
                            }
                            break;
                        case FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode.Change:
                            e.zjM4mw0R8F |= 48u;
                            break;
                        default:
                            throw new System.ArgumentOutOfRangeException();
                    }
                    break;
                case FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition.Word:
                    e.zjM4mw0R8F |= 1u;
                    break;
                case FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition.Condition:
                    e.zjM4mw0R8F |= 2u;
                    break;
                case FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition.Always:
                    e.zjM4mw0R8F |= 3u;
                    break;
                case FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition.ScreenOpen:
                    e.zjM4mw0R8F |= 4u;
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }

            // Bit and Word triggers each pass their own address to ForwardToResolver together with
            // the four service values. The other conditions leave ujL4PfiIml as the new PartFlags
            // left it.
            if (GetTriggerCondition(a) == FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition.Bit)
            {
                // GetServices(b) is read anew for each of the four service arguments, so b is cast
                // once per argument.
                e.ujL4PfiIml = ForwardToResolver(GetTriggerBitAddress(a), GetServiceKey(GetServices(b)), GetServiceName(GetServices(b)), GetServiceTag(GetServices(b)), GetServiceValue(GetServices(b)));
            }
            else if (GetTriggerCondition(a) == FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition.Word)
            {
                e.ujL4PfiIml = ForwardToResolver(GetTriggerWordAddress(a), GetServiceKey(GetServices(b)), GetServiceName(GetServices(b)), GetServiceTag(GetServices(b)), GetServiceValue(GetServices(b)));
            }

            // Only Condition triggers fill xVl4OS4f3g, from the model's TriggerConditions and the
            // same four service values. Always and ScreenOpen get flags only, with no address or
            // condition list.
            if (GetTriggerCondition(a) == FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition.Condition)
            {
                e.xVl4OS4f3g = ConditionEvaluator.hXlWVgTDVX(((FenviDor.Hmi.Models.Components.Parts.TouchSourcePart.TouchSourceGenericModel)a).TriggerConditions, GetServiceKey(GetServices(b)), GetServiceName(GetServices(b)), GetServiceTag(GetServices(b)), GetServiceValue(GetServices(b)));
            }

            return e;
        }
        /// <summary>
        /// Like the model accessors below, this casts the argument and reads one property. A null
        /// argument passes the cast and then fails with NullReferenceException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition GetTriggerCondition(object a) { return ((FenviDor.Hmi.Models.Components.Parts.TouchSourcePart.TouchSourceGenericModel)a).TriggerCondition; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode GetTriggerMode(object a) { return ((FenviDor.Hmi.Models.Components.Parts.TouchSourcePart.TouchSourceGenericModel)a).TriggerMode; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static bool GetAutoReset(object a) { return ((FenviDor.Hmi.Models.Components.Parts.TouchSourcePart.TouchSourceGenericModel)a).AutoReset; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object GetTriggerBitAddress(object a) { return ((FenviDor.Hmi.Models.Components.Parts.TouchSourcePart.TouchSourceGenericModel)a).TriggerBitAddress; }
        /// <summary>
        /// Unlike the other accessors, this one casts to ServiceContext. Its Services result is
        /// what the four GetService accessors then cast to ServiceContainer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object GetServices(object a) { return ((ServiceContext)a).Services; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object GetServiceKey(object a) { return ((ConfigModels.ServiceContainer)a).QptNjevf5g; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object GetServiceName(object a) { return ((ConfigModels.ServiceContainer)a).pDLNHXJtPa; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object GetServiceTag(object a) { return ((ConfigModels.ServiceContainer)a).uWyNzoU9ys; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object GetServiceValue(object a) { return ((ConfigModels.ServiceContainer)a).eqAg4sck4G; }
        /// <summary>
        /// Passes its five arguments to AddressResolver.JYdcUX9YwJ in the same order and returns
        /// that result unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object ForwardToResolver(object a, object b, object e, object g, object i) { return AddressResolver.JYdcUX9YwJ(a, b, e, g, i); }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object GetTriggerWordAddress(object a) { return ((FenviDor.Hmi.Models.Components.Parts.TouchSourcePart.TouchSourceGenericModel)a).TriggerWordAddress; }
    }
}

/*
 * Turns a switch part's bit-function model into a call on BitFuncOps. ApplyBitFunc reads the
 * model's FuncType and picks one of six forwarders. Each gets the model's Address, plus PulseWidth
 * for the two pulse types, and the caller's second argument unchanged. The object each forwarder
 * returns is cast to BitFuncResult. The static constructor runs
 * StaticInitializer.kLjw4iIsCLsZtxc4lksN0j once, before any member of the class is first used.
 */
namespace SwitchBitFuncDispatch;

using System;
using Results;
using Runtime2;
using Bootstrap;
using FenviDor.Hmi.Components.Parts.SwitchPart;


internal static class SwitchBitFuncDispatcher
{

    /// <summary>
    /// a must be a SwitchBitFuncModel, or the cast in GetFuncType throws InvalidCastException; a
    /// null a passes that cast and then fails with NullReferenceException when FuncType is read. b
    /// is never inspected here.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static Results.BitFuncResult ApplyBitFunc(this object a, object b)
    {
        switch (GetFuncType(a))
        {
            case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitFuncType.SetState:
                // The numbers in the forwarder names do not follow the case order: SetState goes
                // to Type1, On to Type0, Toggle to Type2 and Off to Type3. A returned object that
                // is not a BitFuncResult makes this cast throw InvalidCastException.
                return (Results.BitFuncResult)ForwardBitFuncType1(GetAddress(a), b);
            // Blink and OnPulse are the only cases that also read PulseWidth.
            case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitFuncType.Blink:
                return (Results.BitFuncResult)ForwardBitFuncType5Pulse(GetAddress(a), GetPulseWidth(a), b);
            case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitFuncType.On:
                return (Results.BitFuncResult)ForwardBitFuncType0(GetAddress(a), b);
            case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitFuncType.OnPulse:
                return (Results.BitFuncResult)ForwardBitFuncType4Pulse(GetAddress(a), GetPulseWidth(a), b);
            case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitFuncType.Off:
                return (Results.BitFuncResult)ForwardBitFuncType3(GetAddress(a), b);
            case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitFuncType.Toggle:
                return (Results.BitFuncResult)ForwardBitFuncType2(GetAddress(a), b);
        }

        // Reached for any FuncType value outside the six listed members, such as an integer cast
        // to the enum. The message appends that value, which is read from the model a second time.
        throw new InvalidOperationException("SwitchBitFuncType数据异常" + GetFuncType(a));
    }


    /// <summary>
    /// 静态构造函数
    /// </summary>
    static SwitchBitFuncDispatcher()
    {
        // The runtime runs this once, before the first use of any static member, so the
        // initializer call always comes before any dispatch.
        InitDependencies();
    }




    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitFuncType GetFuncType(object a)
    {
        return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun.SwitchBitFuncModel)a).FuncType;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetAddress(object a)
    {
        return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun.SwitchBitFuncModel)a).Address;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object ForwardBitFuncType1(object a, object b)
    {
        return BitFuncOps.nTvfmajuuM(a, b);
    }
    /// <summary>
    /// PulseWidth is passed on as it is, with no range check here.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static double GetPulseWidth(object a)
    {
        return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun.SwitchBitFuncModel)a).PulseWidth;
    }
    /// <summary>
    /// Arguments go in the order address, pulse width, then the caller's b;
    /// ForwardBitFuncType4Pulse uses the same order.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object ForwardBitFuncType5Pulse(object a, double b, object e)
    {
        return BitFuncOps.hrJfI5E8U6(a, b, e);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object ForwardBitFuncType0(object a, object b)
    {
        return BitFuncOps.pF7f9wBORL(a, b);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object ForwardBitFuncType4Pulse(object a, double b, object e)
    {
        return BitFuncOps.BcjfKlY9D4(a, b, e);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object ForwardBitFuncType3(object a, object b)
    {
        return BitFuncOps.dgwffbvNbv(a, b);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object ForwardBitFuncType2(object a, object b)
    {
        return BitFuncOps.mcMfRC6X11(a, b);
    }

    /// <summary>
    /// Within this class, only the static constructor calls this.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void InitDependencies()
    {
        StaticInitializer.kLjw4iIsCLsZtxc4lksN0j();
    }



}

/*
 * Turns a timer part's trigger-and-break model into the CondTrig and EndCond structures used by
 * the build. BuildTriggerCondition and BuildEndCondition cast their first argument to
 * TimerTriggerAndBreakModel and their second to BuildContext. Each enum choice is encoded as bits
 * in a `_flag` field. Depending on the choice, an address variable, a repeat-count variable or a
 * condition logic table is attached. Every variable or table builder receives the same five
 * objects from the context's StudioServiceContainer, passed in a fixed order: temp store, HMI
 * project builder, address label service, tag index and tag library updater.
 */
using System;
using System.Runtime.CompilerServices;
namespace TimerPartBuilders
{
  internal static class TimerTriggerBuilder
  {
    /// <summary>
    /// Encodes the trigger condition and, for Empty, the trigger mode into `_flag`, then attaches
    /// either a variable or a logic table. The condition sets the low bits (values 0–4) and the
    /// mode sets bits 4–5. An unknown condition or mode throws ArgumentOutOfRangeException. A model
    /// or context of the wrong type throws InvalidCastException at the first cast.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static FenviDor.Build.Common.Structs.CondTrig BuildTriggerCondition(this object a, object b)
    {
      FenviDor.Build.Common.Structs.CondTrig condTrig = new FenviDor.Build.Common.Structs.CondTrig();
      switch (GetTriggerCondition(a))
      {
        case FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition.FallingEdge:
          condTrig._flag |= 1U;
          break;
        case FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition.RisingEdge:
          condTrig._flag |= 2U;
          break;
        case FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition.Empty:
          // Empty adds nothing to the low bits, so only the mode bits below distinguish it.
          condTrig._flag |= 0U;
          FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode num = GetTriggerMode(a);
          switch (num)
          {
            case FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode.Trigger:
              condTrig._flag |= 16U;
              // Auto-reset applies only to Trigger and Pulse; for example, Trigger with AutoReset
              // gives 16 plus bit 7 set through BitHelper.
              if (GetAutoReset(a))
                Torvoto.BitHelper.SetBitOn(ref condTrig._flag, 7);
              break;
            case FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode.Pulse:
              condTrig._flag |= 32U;
              if (GetAutoReset(a))
                Torvoto.BitHelper.SetBitOn(ref condTrig._flag, 7);
              break;
            case FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode.Monostable:
              // 48 is 16 | 32, both mode bits together; Monostable never sets the auto-reset bit.
              condTrig._flag |= 48U;
              break;
            default:
              throw new ArgumentOutOfRangeException();
          }
          break;
        case FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition.NotEmpty:
          condTrig._flag |= 3U;
          break;
        case FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition.ChangeEdge:
          condTrig._flag |= 4U;
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }
      // The condition is read again from the model, and it alone decides which payload is
      // attached. NotEmpty and ChangeEdge get neither `_x` nor `_logic`.
      FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition condition = GetTriggerCondition(a);
      // Empty uses the trigger bit address, FallingEdge uses the trigger word address, and
      // RisingEdge builds a logic table from TriggerConditionCollection.
      if (condition == FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition.Empty)
        condTrig._x = (FenviDor.Build.Common.Structs.Var) CreateVariable(GetTriggerBitAddress(a), GetPrimaryTag(GetServices(b)), GetSecondaryTag(GetServices(b)), GetTertiaryTag(GetServices(b)), GetTagIndex(GetServices(b)), GetTagType(GetServices(b)));
      else if (condition == FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition.FallingEdge)
        condTrig._x = (FenviDor.Build.Common.Structs.Var) CreateVariable(GetTriggerWordAddress(a), GetPrimaryTag(GetServices(b)), GetSecondaryTag(GetServices(b)), GetTertiaryTag(GetServices(b)), GetTagIndex(GetServices(b)), GetTagType(GetServices(b)));
      else if (condition == FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition.RisingEdge)
        condTrig._logic = ConditionConversion.ConditionConverter.ToCondLogicTable(((FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak.TimerTriggerAndBreakModel) a).TriggerConditionCollection, GetPrimaryTag(GetServices(b)), GetSecondaryTag(GetServices(b)), GetTertiaryTag(GetServices(b)), GetTagIndex(GetServices(b)), GetTagType(GetServices(b)));
      return condTrig;
    }

    /// <summary>
    /// Encodes the close condition into `_flag` as Never = 0, ElapsedTime = 1, ReCloseNumber = 2 or
    /// IsEqual = 3, and attaches that condition's extra data. An unknown value throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static FenviDor.Build.Common.Structs.EndCond BuildEndCondition(this object a, object b)
    {
      FenviDor.Build.Common.Structs.EndCond endCond = new FenviDor.Build.Common.Structs.EndCond();
      switch (GetCloseCondition(a))
      {
        case FenviDor.Hmi.Components.Parts.TimerPart.CloseCondition.Never:
          endCond._flag |= 0U;
          break;
        case FenviDor.Hmi.Components.Parts.TimerPart.CloseCondition.ElapsedTime:
          endCond._flag |= 1U;
          break;
        case FenviDor.Hmi.Components.Parts.TimerPart.CloseCondition.IsEqual:
          endCond._flag |= 3U;
          // IsEqual nests a CondTrig whose flag is fixed at 2, the same value RisingEdge uses
          // above, with its logic table built from CloseConditionCollection instead of the trigger
          // collection.
          endCond._trig = new FenviDor.Build.Common.Structs.CondTrig()
          {
            _flag = 2U,
            _logic = ConditionConversion.ConditionConverter.ToCondLogicTable(((FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak.TimerTriggerAndBreakModel) a).CloseConditionCollection, GetPrimaryTag(GetServices(b)), GetSecondaryTag(GetServices(b)), GetTertiaryTag(GetServices(b)), GetTagIndex(GetServices(b)), GetTagType(GetServices(b)))
          };
          break;
        case FenviDor.Hmi.Components.Parts.TimerPart.CloseCondition.ReCloseNumber:
          endCond._flag |= 2U;
          // The repeat count comes from RepeatFrequency and is always converted as a Word value.
          endCond._nReps = (FenviDor.Build.Common.Structs.Var) ResolveRepeatVariable(GetRepeatFrequency(a), FenviDor.Hmi.DataType.Word, GetPrimaryTag(GetServices(b)), GetSecondaryTag(GetServices(b)), GetTertiaryTag(GetServices(b)), GetTagIndex(GetServices(b)), GetTagType(GetServices(b)));
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }
      return endCond;
    }

    /// <summary>
    /// Each model getter below casts its argument to TimerTriggerAndBreakModel and returns one
    /// property unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static FenviDor.Hmi.Components.Parts.TimerPart.TriggerCondition GetTriggerCondition(object a)
    {
      return ((FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak.TimerTriggerAndBreakModel) a).TriggerCondition;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode GetTriggerMode(object a)
    {
      return ((FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak.TimerTriggerAndBreakModel) a).TriggerMode;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool GetAutoReset(object a)
    {
      return ((FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak.TimerTriggerAndBreakModel) a).AutoReset;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetTriggerBitAddress(object a)
    {
      return ((FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak.TimerTriggerAndBreakModel) a).TriggerBitAddress;
    }

    /// <summary>
    /// Expects a BuildContext; its Services result is later cast to StudioServiceContainer by the
    /// five getters that follow.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetServices(object a)
    {
      return ((BuildContexts.BuildContext) a).Services;
    }

    /// <summary>
    /// The five getters below each return one service from the container; callers must keep them in
    /// this order when passing them to the builders.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetPrimaryTag(object a)
    {
      return ((DeviceHosting.StudioServiceContainer) a).GetTempStore();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetSecondaryTag(object a)
    {
      return ((DeviceHosting.StudioServiceContainer) a).GetHmiProjectBuilder();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetTertiaryTag(object a)
    {
      return ((DeviceHosting.StudioServiceContainer) a).GetAddressLabelService();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetTagIndex(object a)
    {
      return ((DeviceHosting.StudioServiceContainer) a).GetTagIndex();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetTagType(object a)
    {
      return ((DeviceHosting.StudioServiceContainer) a).GetTagLibraryUpdater();
    }

    /// <summary>
    /// Forwards the address and the five services unchanged to RegisterAddressBuilder.Build, which
    /// must produce a Var because callers cast the result.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CreateVariable(
      object a,
      object b,
      object c,
      object f,
      object g,
      object i)
    {
      return VariableFactories.RegisterAddressBuilder.Build(a, b, c, f, g, i);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetTriggerWordAddress(object a)
    {
      return ((FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak.TimerTriggerAndBreakModel) a).TriggerWordAddress;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static FenviDor.Hmi.Components.Parts.TimerPart.CloseCondition GetCloseCondition(
      object a)
    {
      return ((FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak.TimerTriggerAndBreakModel) a).CloseCondition;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetRepeatFrequency(object a)
    {
      return ((FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak.TimerTriggerAndBreakModel) a).RepeatFrequency;
    }

    /// <summary>
    /// Forwards the value, data type and five services to VariableConverter.ConvertNumberValue,
    /// whose result callers cast to Var.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object ResolveRepeatVariable(
      object a,
      FenviDor.Hmi.DataType b,
      object c,
      object f,
      object g,
      object i,
      object o)
    {
      return VariableConversion.VariableConverter.ConvertNumberValue(a, b, c, f, g, i, o);
    }
  }
}

/*
 * Derives sampling settings from a ModeBoxModel: a sample interval for cyclic sampling and a PLC
 * trigger binding for condition-triggered mode. Each method returns 0 or null when the model is in
 * the other data mode. Each throws for an unrecognized unit or address type.
 */
using System;
using FenviDor.Hmi.Models.ModeBox;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using System.Runtime.CompilerServices;

static class ModeBoxModelExtensions
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static uint GetSampleInterval(this object a)
	{
		var model = (ModeBoxModel)a;
		if (model.DataMode != DataMode.CyclicSampling)
		{
			return 0u;
		}
		var dataSampleUnit = model.DataSampleUnit;
		switch (dataSampleUnit)
		{
		case DataSampleUnit.Second:
			// Seconds are scaled by 10, so a cycle of 3 seconds yields 30. Mode-process cycles
			// pass through unchanged.
			return (uint)model.DataSampleCycle * 10u;
		case DataSampleUnit.ModeProcess:
			return (uint)model.DataSampleCycle;
		default:
			throw new InvalidOperationException("未定义时间单位类型:" + model.DataSampleUnit);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static PlcTriggerCondition GetTriggerBinding(this object a, object b)
	{
		var model = (ModeBoxModel)a;
		if (model.DataMode != DataMode.TriggersCondition)
		{
			return null;
		}
		var triggerConditionType = model.TriggerConditionInfo.Condition;
		switch (triggerConditionType)
		{
		// The trigger condition's address type selects whether the bit or the word address is
		// bound, together with the caller's second argument.
		case AddressType.Bit:
			return (PlcTriggerCondition)BindingFactory.CreateTriggerBinding(model.TriggerConditionInfo, model.BitSmartAddress, b);
		case AddressType.Word:
			return (PlcTriggerCondition)BindingFactory.CreateTriggerBinding(model.TriggerConditionInfo, model.WordSmartAddress, b);
		default:
			throw new InvalidOperationException("未知的触发类型:" + model.TriggerConditionInfo.Condition);
		}
	}
}

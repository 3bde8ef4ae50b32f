/*
 * Pairs one timer's trigger-and-break settings with its function settings.
 */
namespace FenviDor.Hmi.Components.Parts.TimerPart {

	public interface ITimerItemModel
	{

		ITimerTriggerAndBreakModel TimerTriggerAndBreakInfo { get; }

		ITimerFunctionModel TimerFunctionInfo { get; }
	}
}

/*
 * Builds a TCmpTimer from a timer item model. Its trigger-and-break info supplies the high-speed
 * flag, the execution cycle and an optional delay count, and is also passed to the helpers that
 * build the trigger and close conditions. Its function info goes to the extension builders that
 * make the operation groups and sound info. The same build context is passed to every helper.
 */
using App.TimerOperations;
using BuildContexts;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components.Parts.TimerPart;
using TimerPartHelpers;

namespace App.TimerCompare
{
	internal static class TimerCompareBuilder
	{
		/// <summary>
		/// <para>指定された<see cref="TimerItemModel"/>を基に<see cref="TCmpTimer"/>を生成します。</para>
		/// </summary>
		/// <param name="context">サウンド情報を取得するためにコンテキストを指定。</param>
		public static TCmpTimer BuildTimerCompare(this TimerItemModel model, IBuildContext context)
		{
			var tempTcmpTimer = new TCmpTimer();

			var tempTriggerAndBreak = model.TimerTriggerAndBreakInfo;

			// 高速タイマ設定の有効・無効
			if (tempTriggerAndBreak.EnableHighSpeedTimer)
			{
				// ORs in bit 0 only, so any other bits in _flag keep their value from
				// construction.
				tempTcmpTimer._flag |= 1u;
			}

			// 実行周期
			tempTcmpTimer._cycle = tempTriggerAndBreak.ExecutionCycle;

			// ディレイありなしの確認
			if (tempTriggerAndBreak.IsDelay)
			{
				// When IsDelay is false, _nDelays keeps its value from construction, and
				// DelayExecutionCycle is ignored.
				tempTcmpTimer._nDelays = tempTriggerAndBreak.DelayExecutionCycle;
			}

			// トリガ条件、解除条件
			tempTcmpTimer._trig = TimerPartConditionBuilder.BuildTriggerCondition(tempTriggerAndBreak, context);
			tempTcmpTimer._end = TimerPartConditionBuilder.BuildCloseCondition(tempTriggerAndBreak, context);

			var tempTimerFunctionInfo = model.TimerFunctionInfo;

			// タイマ機能
			tempTcmpTimer._ops = tempTimerFunctionInfo.BuildOperGroups(context);

			// サウンド情報
			tempTcmpTimer._snd = tempTimerFunctionInfo.BuildSndInfo(context);

			return tempTcmpTimer;
		}
	}
}

/*
 * Converts a timer function model into a timer's operation group and sound info. BuildOperGroups
 * may first add a macro operation. If status setting is on, it then adds exactly one bit or word
 * operation, chosen by the setting type and then by the setting way or function type. BuildSndInfo
 * fills in audio info only when playback is enabled. An enum value outside the handled cases
 * throws ArgumentOutOfRangeException.
 */
using System;
using BuildContexts;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Components.Parts.TimerPart.Function;
using Operations;

namespace App.TimerOperations
{
	internal static class TimerOperationBuilder
	{
		/// <summary>
		/// <para>指定されたTimerFunctionModelをもとに<see cref="OperGrps"/>を作成</para>
		/// </summary>
		/// <param name="model">変換元</param>
		public static OperGrps BuildOperGroups(this TimerFunctionModel model, IBuildContext context)
		{
			var tempGroup = new OperGrps()
			{
				_ops = new OperOffsTab()
			};
			// Operations are added in the order they should appear, so the macro comes before any
			// bit or word action.
			var references = tempGroup._ops.References;

			// タイママクロの設定
			if (model.RunMacro)
			{
				references.Add(OperationFactory.BuildGuidOperation(model.MacroSetting));
			}

			// With status setting off, the group holds at most the macro operation and the bit and
			// word fields are never read; for example, RunMacro true and StatusSetting false gives
			// one reference.
			if (!model.StatusSetting)
			{
				return tempGroup;
			}

			switch (model.SettingBitAndWord)
			{
				case SettingBitAndWordType.BitSetting:
					// All three bit ways act on the same BitAddress and differ only in which
					// factory method builds the operation.
					switch (model.SettingWay)
					{
						case SettingWayType.SetON:
							references.Add(OperationFactory.BuildAddressReadOperation(model.BitAddress, context));
							break;
						case SettingWayType.SetOFF:
							references.Add(OperationFactory.BuildAddressOperationTwo(model.BitAddress, context));
							break;
						case SettingWayType.CycleSwitch:
							references.Add(OperationFactory.BuildAddressOperationThree(model.BitAddress, context));
							break;
						default:
							throw new ArgumentOutOfRangeException();
					}
					break;

				case SettingBitAndWordType.WordSetting:
					switch (model.TimerFunctionSetting)
					{
						// Add and Minus share one builder; the flag selects direction and each
						// reads its own circular, reverse, step, max and min fields.
						case TimerFunctionSettingType.Add:
							references.Add(OperationFactory.BuildFlaggedOperation(
								model.WordAddress,
								true,
								model.EnableCircular,
								model.EnableReverse,
								model.SubtractionValue,
								model.MaxValue,
								model.MinValue,
								context));
							break;
						case TimerFunctionSettingType.Minus:
							references.Add(OperationFactory.BuildFlaggedOperation(
								model.WordAddress,
								false,
								model.MinusEnableCircular,
								model.MinusEnableReverse,
								model.MinusSubtractionValue,
								model.MinusMaxValue,
								model.MinusMinValue,
								context));
							break;
						case TimerFunctionSettingType.Constant:
							// Constant writes SettingValue to WordAddress and reads none of the
							// circular, reverse, step or limit fields.
							references.Add(OperationFactory.BuildNumberOperation(model.WordAddress, model.SettingValue, context));
							break;
						default:
							throw new ArgumentOutOfRangeException();
					}
					break;

				default:
					throw new ArgumentOutOfRangeException();
			}

			// Reached only after a bit or word operation was added, so the group holds one
			// reference, or two when the macro was added first.
			return tempGroup;
		}

		/// <summary>
		/// <para>指定されたTimerFunctionModelをもとに<see cref="SndInf"/>を作成</para>
		/// </summary>
		/// <param name="model">変換元</param>
		public static SndInf BuildSndInfo(this TimerFunctionModel model, IBuildContext context)
		{
			var tempSndInf = new SndInf();

			// With playback off, the returned SndInf keeps its constructed aud value and AudioID
			// is not read.
			if (model.IsAudioPlay)
			{
				tempSndInf.aud = context.Services.AudioLibraryService().GetAudioInf(model.AudioID);
			}

			return tempSndInf;
		}
	}
}

/*
 * Turns model objects, received as plain object, into build-time structures. ModeBoxConverter
 * reads a mode-box model and yields a sample period in Cycle mode or a trigger condition in
 * Trigger mode. The period is 0 outside Cycle mode and the trigger is null outside Trigger mode.
 * MeterShapeBuilder reads a meter scale model and a build context, fetches the local device's
 * color depth, and packs needle and axis sizes and colors into a MeterShape. Each method casts its
 * object arguments directly, so a wrong type throws InvalidCastException.
 */
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components.Parts.MeterPart;
using System;
using D = FenviDor.Hmi.DataMode;
using U = FenviDor.Hmi.Configurations.DataSampleUnit;
using A = FenviDor.Hmi.Address.AddressType;
using FenviDor.Build;
using M = FenviDor.Hmi.Models.ModeBox.ModeBoxModel;
using BuildContexts;
using TriggerConditionCompiler;
using Torvoto.Presentation;
using FenviDor.Hmi.Device;

namespace App.TimeTriggers
{
    internal static class ModeBoxConverter
    {
        /// <summary>
        /// Non-Cycle modes give 0. Cycle mode scales DataSampleCycle by its unit: cycle 5 with
        /// Second yields 50, and with Millisecond yields 5. Any other unit throws.
        /// </summary>
        public static uint ToMilliseconds(this object _)
        {
            M model = (M)_;
            switch (model.DataMode)
            {
                case D.Cycle:
                    switch (model.DataSampleUnit)
                    {
                        case U.Second:
                            return (uint)model.DataSampleCycle * 10;
                        case U.Millisecond:
                            return (uint)model.DataSampleCycle;
                        default:
                            throw new InvalidOperationException("未定义时间单位类型:" + model.DataSampleUnit);
                    }
                default:
                    return 0;
            }
        }


        /// <summary>
        /// The condition's address type picks which of the model's two addresses, bit or word, is
        /// passed with parentArea to TriggerConditionBuilder.
        /// </summary>
        public static CondTrig BuildCondTrig(this object _, object parentArea)
		{
			M model = (M)_;
			if (model.DataMode != D.Trigger)
				return null;
			switch (model.TriggerConditionInfo.Condition)
			{
				case A.Bit:
					return TriggerConditionBuilder.BuildTriggerCondition(model.TriggerConditionInfo, model.BitSmartAddress, parentArea);
				case A.Word:
					return TriggerConditionBuilder.BuildTriggerCondition(model.TriggerConditionInfo, model.WordSmartAddress, parentArea);
				default:
					throw new InvalidOperationException("未知的触发类型:" + model.TriggerConditionInfo.Condition.ToString());
			}
		}
	}
}

namespace App.Metering
{
    internal static class MeterShapeBuilder
    {
		/// <summary>
		/// fs must be an IBuildContext, whose project service supplies the local device. Its
		/// ColorBits and the current model's BGR setting decide how each color is encoded. The
		/// needle's pen and brush all use NeedleColor, the axis pair uses NeedleAxisColor, and both
		/// pens have width 1.
		/// </summary>
		public static MeterShape BuildMeterShape(this object _, object fs)
		{
			MeterScaleAndMarkModel model = (MeterScaleAndMarkModel)_;
			ILocalDevice local = ((IBuildContext)fs).Services.HmiProjectService().GetLocalDevice();
			return new MeterShape
			{
				_flag = (uint)model.NeedleStyle,
				_meterWd = Convert.ToInt32(model.NeedleWidth),
				_meterHt = Convert.ToInt32(model.NeedleLength),
				_axisRadius = Convert.ToInt32(model.NeedleAxisRadius),
				_meterPen = new TPen
				{
					_flag = 1,
					_width = 1,
					_c = ColorHelper.ToColor(model.NeedleColor, local.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
				},
				_meterBrh = new TBrush
				{
					_flag = 1u,
					_bk = ColorHelper.ToColor(model.NeedleColor, local.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
					_pat = ColorHelper.ToColor(model.NeedleColor, local.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
				},
				_axisPen = new TPen
				{
					_flag = 1,
					_width = 1,
					_c = ColorHelper.ToColor(model.NeedleAxisColor, local.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
				},
				_axisBrh = new TBrush
				{
					_flag = 1u,
					_bk = ColorHelper.ToColor(model.NeedleAxisColor, local.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
					_pat = ColorHelper.ToColor(model.NeedleAxisColor, local.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
				}
			};
		}
	}
}

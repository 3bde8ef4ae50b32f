/*
 * Converts a PlanTaskModel into a PlanTaskContext through the extension method ToBuildContext. It
 * sets the power-on flag bits, resolves the optional enable address with AddressResolver and four
 * buildContext.Services values, then lets ApplyContext fill the mode-specific times, start address
 * and end actions. It finishes with the start execute info from ExecuteInfoFactory. Times become
 * TimeOfDayValue objects through ToTimeValue.
 */
using System;


using FenviDor.Hmi.Models.Configurations.PlanTask;
using FenviDor.Hmi.Configurations;

namespace PlanTaskMapping
{
    /// <summary>
    /// 任务配置生成上下文扩展类
    /// </summary>
    internal static class PlanTaskMapper
    {
        /// <summary>
        /// 收集任务上下文
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public static  PlanTaskContext ToBuildContext(this  PlanTaskModel task, Options.BuildContext buildContext)
        {
            // Only buildContext is checked; a null task fails when its execute info is read below.
            if (buildContext == null)
                throw new ArgumentNullException("buildContext");

            // Bit 1 is always set; bits 2 and 4 are ORed in for start and end power-on, so both
            // true gives 7 and neither gives 1.
            PlanTaskContext context = new PlanTaskContext() { Xii1xKwFcb = 1u };

            context.Xii1xKwFcb |= task.AtStartExcuteInfo.ExecuteOnPowerOn ? 2u : 0u;
            context.Xii1xKwFcb |= task.AtEndExcuteInfo.ExecuteOnPowerOn ? 4u : 0u;

            // When control is disabled, rtV1SK8tPa keeps its default value.
            if (task.IsEnableControl)
            {
                context.rtV1SK8tPa = AddressResolver.LfE6xn7xnZ(task.EnableAddress, buildContext.Services.Vf62tl3mVZ, buildContext.Services.kMe2rQavWU, buildContext.Services.kYj2sWSZXH, buildContext.Services.XRE20Y47gP);
            }

            ApplyContext(task, buildContext, context);

            context.QFy1t4Dbw6 = ExecuteInfoFactory.E0ZftNVvVI(task.AtStartExcuteInfo, buildContext);
            context.N2g1sW0Ho7 = ExecuteInfoFactory.Q6Gf1nNaeq(task.AtStartExcuteInfo, buildContext);
            return context;
        }

        /// <summary>
        /// 收集生命周期配置
        /// </summary>
        private static void ApplyContext(PlanTaskModel task, Options.BuildContext buildContext, PlanTaskContext context)
        {
            // Only three modes are handled. Any other value aborts the build with
            // InvalidOperationException naming the model.
            switch (task.Model)
            {
                case PlanTaskModelType.NoStart:
                    {
                        context.skQ1ef64Dt = ToTimeValue(task.StartDays, task.StartTime);
                        // Without an end time, ISd1L0kmGO and the end execute info stay unset.
                        if (task.IsSetEndTime)
                        {
                            context.ISd1L0kmGO = ToTimeValue(task.StartDays, task.EndTime);
                            context.qsl118pact = ExecuteInfoFactory.E0ZftNVvVI(task.AtEndExcuteInfo, buildContext);
                            context.Eh21nCsQXi = ExecuteInfoFactory.Q6Gf1nNaeq(task.AtEndExcuteInfo, buildContext);
                        }
                        break;
                    }
                // Start and end each use their own day count, and end actions are always produced.
                case PlanTaskModelType.OncePerPeriod:
                    {
                        context.skQ1ef64Dt = ToTimeValue(task.StartDays, task.StartTime);
                        context.ISd1L0kmGO = ToTimeValue(task.EndDays, task.EndTime);
                        context.qsl118pact = ExecuteInfoFactory.E0ZftNVvVI(task.AtEndExcuteInfo, buildContext);
                        context.Eh21nCsQXi = ExecuteInfoFactory.Q6Gf1nNaeq(task.AtEndExcuteInfo, buildContext);
                        break;
                    }
                // No times are set in this mode; the start address is resolved instead, with the
                // same services used for the enable address.
                case PlanTaskModelType.OncePerPeriodFromStartTimeToEndTime:
                    {
                        context.CUe1yBYIIe = AddressResolver.LfE6xn7xnZ(task.StartAddress, buildContext.Services.Vf62tl3mVZ, buildContext.Services.kMe2rQavWU, buildContext.Services.kYj2sWSZXH, buildContext.Services.XRE20Y47gP);
                        context.qsl118pact = ExecuteInfoFactory.E0ZftNVvVI(task.AtEndExcuteInfo, buildContext);
                        context.Eh21nCsQXi = ExecuteInfoFactory.Q6Gf1nNaeq(task.AtEndExcuteInfo, buildContext);
                        break;
                    }
                default:
                    throw new InvalidOperationException("未知的数据类型：" + task.Model.ToString());
            }
        }

        /// <summary>
        /// 收集时间
        /// </summary>
        private static TimeOfDayValue ToTimeValue(byte days, DateTime time)
        {
            TimeOfDayValue value = new TimeOfDayValue() { YDj146887l = days };
            // Writes indexes 0 to 2 of the array created by TimeOfDayValue. For example, 13:05:30
            // gives [13, 5, 30], and the date part of time is dropped.
            value.eVn1CIxgng[0] = (byte)(time.Hour);
            value.eVn1CIxgng[1] = (byte)(time.Minute);
            value.eVn1CIxgng[2] = (byte)(time.Second);
            return value;
        }
    }
}

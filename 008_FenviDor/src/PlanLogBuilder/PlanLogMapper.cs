/*
 * Turns a plan task model into a PlanLog record. ToPlanLog sets the flag bits and the optional
 * pause variable, then calls FillPlanLog for the mode-specific times, start address and end
 * actions, and finally builds the start operations and sound. Addresses are compiled into Var
 * values by RegisterCompiler, using services taken from the build context. Times are packed into a
 * PlanTm as a day byte plus hour, minute and second.
 */
namespace PlanLogBuilder
{
    using System;

    using AddressCompiler;
    using BuildContexts;
    using PlanTaskConversion;

    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi.Configurations;
    using FenviDor.Hmi.Models.Configurations.PlanTask;

    internal static class PlanLogMapper
    {
        /// <summary>
        /// Both parameters are typed object and cast inside, so a wrong type shows up as an
        /// InvalidCastException at run time, not at compile time.
        /// </summary>
        public static PlanLog ToPlanLog(this object planTask, object buildContext)
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            var model = (PlanTaskModel)planTask;
            var startInfo = model.AtStartExcuteInfo;
            var endInfo = model.AtEndExcuteInfo;

            // Bit 1 is always set, bit 2 follows the start info's ExecuteOnPowerOn and bit 4 the
            // end info's, so both enabled gives 7 and neither gives 1.
            var log = new PlanLog { _flag = 1u };
            log._flag |= (uint)(startInfo.ExecuteOnPowerOn ? 2 : 0);
            log._flag |= (uint)(endInfo.ExecuteOnPowerOn ? 4 : 0);

            if (model.IsEnableControl)
            {
                // When control is disabled, _pause keeps its default value.
                log._pause = CreateVar(model.EnableAddress, buildContext);
            }

            FillPlanLog(model, buildContext, log);

            log._ops1 = TaskActionExtensions.BuildOperGroups(startInfo, buildContext);
            log._snd1 = TaskActionExtensions.BuildSndInf(startInfo, buildContext);
            return log;
        }

        private static void FillPlanLog(PlanTaskModel model, object buildContext, PlanLog log)
        {
            var endInfo = model.AtEndExcuteInfo;

            switch (model.Model)
            {
                // Address mode sets neither time field and compiles the start address instead.
                case PlanTaskModelType.Address:
                    log._mode = CreateVar(model.StartAddress, buildContext);
                    break;

                case PlanTaskModelType.SelectedDays:
                    log._tm1 = ToPlanTm(model.StartDays, model.StartTime);
                    if (!model.IsSetEndTime)
                    {
                        // A selected-days task with no end time leaves the end time, end operations and
                        // end sound unset.
                        return;
                    }

                    // The end time reuses the start days because a selected-days task runs within a
                    // single day.
                    log._tm2 = ToPlanTm(model.StartDays, model.EndTime);
                    break;

                case PlanTaskModelType.AlternateDay:
                    log._tm1 = ToPlanTm(model.StartDays, model.StartTime);
                    log._tm2 = ToPlanTm(model.EndDays, model.EndTime);
                    break;

                default:
                    throw new InvalidOperationException(string.Concat("未知的数据类型：", model.Model.ToString()));
            }

            // Reached by Address and AlternateDay tasks, and by SelectedDays tasks only when an
            // end time is set.
            log._ops2 = TaskActionExtensions.BuildOperGroups(endInfo, buildContext);
            log._snd2 = TaskActionExtensions.BuildSndInf(endInfo, buildContext);
        }

        private static Var CreateVar(object address, object buildContext)
        {
            var services = ((IBuildContext)buildContext).Services;
            return RegisterCompiler.BuildAddressValue(
                address,
                services.RegisterTableService(),
                services.HmiProjectService(),
                services.AddressLabelService(),
                services.DeviceTagLibraryService(),
                services.SessionCache());
        }

        /// <summary>
        /// Example: days 5 at 13:05:30 gives _flag 5 and _tms {13, 5, 30}; the date part of time is
        /// ignored.
        /// </summary>
        private static PlanTm ToPlanTm(byte days, DateTime time)
        {
            var tm = new PlanTm { _flag = days };
            tm._tms[0] = (byte)time.Hour;
            tm._tms[1] = (byte)time.Minute;
            tm._tms[2] = (byte)time.Second;
            return tm;
        }
    }
}

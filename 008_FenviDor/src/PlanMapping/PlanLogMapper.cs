/*
 * Converts a plan task model into a PlanLog record for the build output. BuildPlanLog is the entry
 * point: it packs power-on flags, an optional pause variable and the start-side operation groups
 * and sound info. It hands the type-specific fields (times, mode variable, end-side groups and
 * sound info) to FillPlanLog. Each small accessor casts its object argument to the concrete model,
 * context or service-container type, so passing the wrong type throws InvalidCastException.
 * CreateVar is called with five services from the same container in a fixed order, and both
 * variable sites use that order.
 */
using System.Runtime.CompilerServices;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Models.Configurations.PlanTask;
using BuildContexts;
using VariableFactories;
using DeviceHosting;

namespace PlanMapping
{
    static class PlanLogMapper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PlanLog BuildPlanLog(this object model, object buildContext)
        {
            // Only buildContext is null-checked; a null model passes the casts and fails with
            // NullReferenceException at the first property read.
            if (buildContext == null)
            {
                throw new System.ArgumentNullException("buildContext");
            }
            PlanLog log = new PlanLog();
            // Bit 1 is always set; bit 2 reflects ExecuteOnPowerOn of the start info and bit 4
            // that of the end info, so start true and end false gives 1 | 2 = 3.
            log._flag = 1u;
            log._flag |= (uint)(GetExecuteOnPowerOn(GetStartExecuteInfo(model)) ? 2 : 0);
            log._flag |= (uint)(GetExecuteOnPowerOn(GetEndExecuteInfo(model)) ? 4 : 0);
            // When control is disabled, _pause is left at whatever value PlanLog has after
            // construction.
            if (IsControlEnabled(model))
            {
                log._pause = (Var)CreateVar(
                    GetEnableAddress(model), 
                            GetFirstValue(GetServices(buildContext)), 
                            GetSecondValue(GetServices(buildContext)), 
                            GetThirdValue(GetServices(buildContext)), 
                            GetFourthValue(GetServices(buildContext)), 
                            GetFifthValue(GetServices(buildContext))
                        );
            }
            // An unknown model type throws from here, before the start-side groups and sound info
            // are converted, so no partial log is returned.
            InvokeFillPlanLog(model, buildContext, log);
            log._ops1 = (OperGrps)ConvertOperGrps(GetStartExecuteInfo(model), buildContext);
            log._snd1 = (SndInf)ConvertSndInf(GetStartExecuteInfo(model), buildContext);
            return log;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void FillPlanLog(object model, object buildContext, object log)
        {
            // Each case fills different fields: ModeSwitch sets only _mode and no times, while the
            // two group cases set _tm1 and possibly _tm2.
            switch (GetModelType(model))
            {
                case PlanTaskModelType.OpenOperaGroup:
                    ((PlanLog)log)._tm1 = (PlanTm)CreatePlanTmFrom(GetStartDays(model), GetStartTime(model));
                    ((PlanLog)log)._tm2 = (PlanTm)CreatePlanTmFrom(GetEndDays(model), GetEndTime(model));
                    break;
                case PlanTaskModelType.ModeSwitch:
                    ((PlanLog)log)._mode = (Var)CreateVar(
                        GetStartAddress(model)
                                , GetFirstValue(GetServices(buildContext))
                                , GetSecondValue(GetServices(buildContext))
                                , GetThirdValue(GetServices(buildContext))
                                , GetFourthValue(GetServices(buildContext))
                                , GetFifthValue(GetServices(buildContext))
                            );
                    break;
                case PlanTaskModelType.CloseOperaGroup:
                    ((PlanLog)log)._tm1 = (PlanTm)CreatePlanTmFrom(GetStartDays(model), GetStartTime(model));
                    // A close task without an end time returns here, so _tm2, _ops2 and _snd2 are
                    // left unset.
                    if (!IsEndTimeSet(model))
                    {
                        return;
                    }
                    ((PlanLog)log)._tm2 = (PlanTm)CreatePlanTmFrom(GetStartDays(model), GetEndTime(model));
                    break;
                default:
                    // The message is a fixed prefix followed by the enum value's name.
                    throw new System.InvalidOperationException((string)ConcatStrings("未知的数据类型：", GetModelType(model).ToString()));
            }
            ((PlanLog)log)._ops2 = (OperGrps)ConvertOperGrps(GetEndExecuteInfo(model), buildContext);
            ((PlanLog)log)._snd2 = (SndInf)ConvertSndInf(GetEndExecuteInfo(model), buildContext);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static PlanTm CreatePlanTm(byte days, System.DateTime time)
        {
            // Relies on _tms already holding at least three elements; for 13:05:30 it becomes [13,
            // 5, 30], and the date part of time is dropped.
            var planTm = new PlanTm();
            // The days byte is copied unchanged into the flag.
            planTm._flag = days;
            planTm._tms[0] = (byte)time.Hour;
            planTm._tms[1] = (byte)time.Minute;
            planTm._tms[2] = (byte)time.Second;
            return planTm;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetStartExecuteInfo(object model)
        {
            return ((PlanTaskModel)model).AtStartExcuteInfo;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetExecuteOnPowerOn(object executeInfo)
        {
            return ((PlanTaskExcuteModel)executeInfo).ExecuteOnPowerOn;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEndExecuteInfo(object model)
        {
            return ((PlanTaskModel)model).AtEndExcuteInfo;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsControlEnabled(object model)
        {
            return ((PlanTaskModel)model).IsEnableControl;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEnableAddress(object model)
        {
            return ((PlanTaskModel)model).EnableAddress;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object buildContext)
        {
            return ((BuildContext)buildContext).Services;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFirstValue(object services)
        {
            return ((StudioServiceContainer)services).GetTempStore();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSecondValue(object services)
        {
            return ((StudioServiceContainer)services).GetHmiProjectBuilder();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetThirdValue(object services)
        {
            return ((StudioServiceContainer)services).GetAddressLabelService();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFourthValue(object services)
        {
            return ((StudioServiceContainer)services).GetDeviceManager();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFifthValue(object services)
        {
            return ((StudioServiceContainer)services).GetTagLibraryUpdater();
        }
        /// <summary>
        /// Forwards the address and the five services to RegisterAddressBuilder.Build, in the order
        /// temp store, project builder, address label service, device manager, tag library updater.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateVar(object address, object first, object second, object third, object fourth, object fifth)
        {
            return RegisterAddressBuilder.Build(address, first, second, third, fourth, fifth);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeFillPlanLog(object model, object buildContext, object log)
        {
            FillPlanLog(model, buildContext, log);
        }
        /// <summary>
        /// Used for both the start and end execute info, so the two sides share one conversion
        /// path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConvertOperGrps(object executeInfo, object buildContext)
        {
            return ConfigConverter.ToOperGrps(executeInfo, buildContext);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConvertSndInf(object executeInfo, object buildContext)
        {
            return ConfigConverter.ToSndInf(executeInfo, buildContext);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static PlanTaskModelType GetModelType(object model)
        {
            return ((PlanTaskModel)model).Model;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static byte GetStartDays(object model)
        {
            return ((PlanTaskModel)model).StartDays;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.DateTime GetStartTime(object model)
        {
            return ((PlanTaskModel)model).StartTime;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreatePlanTmFrom(byte days, System.DateTime time)
        {
            return CreatePlanTm(days, time);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsEndTimeSet(object model)
        {
            return ((PlanTaskModel)model).IsSetEndTime;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.DateTime GetEndTime(object model)
        {
            return ((PlanTaskModel)model).EndTime;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static byte GetEndDays(object model)
        {
            return ((PlanTaskModel)model).EndDays;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetStartAddress(object model)
        {
            return ((PlanTaskModel)model).StartAddress;
        }
        /// <summary>
        /// Both arguments are cast to string; a null part concatenates as empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second)
        {
            return (string)first + (string)second;
        }
    }
}

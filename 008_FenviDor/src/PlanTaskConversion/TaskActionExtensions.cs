/*
 * Turns one plan task execution model into build structures: a table of operation groups and
 * optional sound information. The two public entry points take the task and the build context as
 * object. Small accessors cast them to PlanTaskExcuteModel and IBuildContext to read flags,
 * addresses and ids, and to fetch services from the HmiServiceContainer. BuildOperGroups checks
 * four independent flags and appends one OperationFactory operation per set flag, so a task yields
 * zero to four entries. BuildSndInf yields null unless audio or buzzer is enabled.
 */
using System;
using System.Runtime.CompilerServices;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Configurations.PlanTask;

namespace PlanTaskConversion
{
    internal static class TaskActionExtensions
    {
        /// <summary>
        /// Operations are appended in a fixed order (bit, byte, macro, window), and disabled kinds
        /// are skipped. Positions in _ops therefore depend on which flags are set, and a task with
        /// no flag set returns groups holding an empty table.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static OperGrps BuildOperGroups(this object task, object context)
        {
            OperGrps groups = new OperGrps() { _ops = new OperOffsTab() };
            if (ReadIsSetBit(task))
            {
                // The container's five services are fetched again for each argument rather than
                // cached. The factory result is cast to Oper, so an object of another type throws
                // InvalidCastException here.
                groups._ops.References.Add((Oper)CreateBitOper(
                    GetBitAddress(task), GetBitValue(task),
                    GetOperandOne(GetServices(context)),
                    GetOperandTwo(GetServices(context)),
                    GetOperandThree(GetServices(context)),
                    GetOperandFour(GetServices(context)),
                    GetOperandFive(GetServices(context))));
            }
            if (ReadIsSetByte(task))
            {
                // This branch is independent of the bit branch, so a task with both IsSetBit and
                // IsSetByte adds two operations. The task's SettingValue is the constant paired
                // with ByteAddress.
                groups._ops.References.Add((Oper)CreateByteOper(
                    GetByteAddress(task), GetSettingValue(task),
                    GetOperandOne(GetServices(context)),
                    GetOperandTwo(GetServices(context)),
                    GetOperandThree(GetServices(context)),
                    GetOperandFour(GetServices(context)),
                    GetOperandFive(GetServices(context))));
            }
            if (ReadIsUseMacro(task))
            {
                // The macro operation carries only MacroID and needs no services from the context.
                groups._ops.References.Add((Oper)CreateMacroOper(GetMacroId(task)));
            }
            if (ReadIsUsePopWindow(task))
            {
                // Unlike the other branches, this result is added without a cast to Oper. Besides
                // the window id, only the window manager service is passed.
                groups._ops.References.Add(Operations.OperationFactory.BuildWindowOperation(
                    GetWindowId(task),
                    GetWindowOperand(GetServices(context)), false));
            }
            return groups;
        }

        /// <summary>
        /// Returns null when neither audio nor buzzer is enabled, so callers must handle a missing
        /// sound block. Otherwise the buzzer and audio parts are filled independently of each
        /// other.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static SndInf BuildSndInf(this object task, object context)
        {
            if (!ReadIsUseAudio(task) && !ReadIsUseBuzzer(task))
            {
                return null;
            }
            SndInf info = new SndInf();
            if (ReadIsUseBuzzer(task))
            {
                // Bit 0 of _flag is set only for the buzzer, and the OR keeps any other bits
                // already set.
                info._flag |= 1;
                // BuzzerTime is scaled by 10 and then rounded. For example, 1.5 gives 15, while
                // 0.25 gives 2.5, which rounds to the even value 2. Results outside 0 to 65535
                // throw OverflowException.
                info._beeps = ConvertToUInt16(GetBuzzerTime(task) * 10d);
            }
            // For a buzzer-only task, aud is set to null explicitly. With audio on, the audio
            // library service is looked up by AudioID and its result is cast to AudioInf.
            info.aud = (AudioInf)(ReadIsUseAudio(task) ? LoadAudioInf(GetAudioPlan(GetServices(context)), GetAudioId(task)) : null);
            return info;
        }

        /// <summary>
        /// Each task accessor below casts to PlanTaskExcuteModel, so a task of any other type
        /// throws InvalidCastException at the first accessor reached.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadIsSetBit(object task)
        {
            return ((PlanTaskExcuteModel)task).IsSetBit;
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBitAddress(object task)
        {
            return ((PlanTaskExcuteModel)task).BitAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetBitValue(object task)
        {
            return ((PlanTaskExcuteModel)task).BitValue;
        }
        /// <summary>
        /// The context must implement IBuildContext, and its Services must be an
        /// HmiServiceContainer, for every service accessor below to succeed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object context)
        {
            return ((BuildContexts.IBuildContext)context).Services;
        }
        /// <summary>
        /// The five operand accessors map positional factory arguments to container services in a
        /// fixed order: register table, project, address label, device tag library, then session
        /// cache. Reordering them changes what the factory receives.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetOperandOne(object services)
        {
            return ((BuildServices.HmiServiceContainer)services).RegisterTableService();
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetOperandTwo(object services)
        {
            return ((BuildServices.HmiServiceContainer)services).HmiProjectService();
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetOperandThree(object services)
        {
            return ((BuildServices.HmiServiceContainer)services).AddressLabelService();
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetOperandFour(object services)
        {
            return ((BuildServices.HmiServiceContainer)services).DeviceTagLibraryService();
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetOperandFive(object services)
        {
            return ((BuildServices.HmiServiceContainer)services).SessionCache();
        }
        /// <summary>
        /// Forwards the address, the bool value and the five services unchanged to
        /// BuildBoolOperation.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateBitOper(object address, bool value, object operandOne, object operandTwo, object operandThree, object operandFour, object operandFive)
        {
            return Operations.OperationFactory.BuildBoolOperation(
                                    address, value, operandOne, operandTwo, operandThree, operandFour, operandFive);
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadIsSetByte(object task)
        {
            return ((PlanTaskExcuteModel)task).IsSetByte;
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetByteAddress(object task)
        {
            return ((PlanTaskExcuteModel)task).ByteAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSettingValue(object task)
        {
            return ((PlanTaskExcuteModel)task).SettingValue;
        }
        /// <summary>
        /// Uses the same argument layout as CreateBitOper, but the value is the task's untyped
        /// SettingValue and the target is BuildNumberConstantOperation.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateByteOper(object address, object value, object operandOne, object operandTwo, object operandThree, object operandFour, object operandFive)
        {
            return Operations.OperationFactory.BuildNumberConstantOperation(
                                    address, value, operandOne, operandTwo, operandThree, operandFour, operandFive);
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadIsUseMacro(object task)
        {
            return ((PlanTaskExcuteModel)task).IsUseMacro;
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetMacroId(object task)
        {
            return ((PlanTaskExcuteModel)task).MacroID;
        }
        /// <summary>
        /// The GUID is passed on as is, and no check is made that it is non-empty.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateMacroOper(Guid macroId)
        {
            return Operations.OperationFactory.BuildGuidOperation(macroId);
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadIsUsePopWindow(object task)
        {
            return ((PlanTaskExcuteModel)task).IsUsePopWindow;
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetWindowId(object task)
        {
            return ((PlanTaskExcuteModel)task).WindowId;
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWindowOperand(object services)
        {
            return ((BuildServices.HmiServiceContainer)services).WindowManager();
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadIsUseAudio(object task)
        {
            return ((PlanTaskExcuteModel)task).IsUseAudio;
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadIsUseBuzzer(object task)
        {
            return ((PlanTaskExcuteModel)task).IsUseBuzzer;
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetBuzzerTime(object task)
        {
            return ((PlanTaskExcuteModel)task).BuzzerTime;
        }
        /// <summary>
        /// Rounds to the nearest integer with ties to even instead of truncating. NaN, or values
        /// beyond the UInt16 range after rounding, throw OverflowException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static UInt16 ConvertToUInt16(double value)
        {
            return System.Convert.ToUInt16(value);
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAudioPlan(object services)
        {
            return ((BuildServices.HmiServiceContainer)services).AudioLibraryService();
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetAudioId(object task)
        {
            return ((PlanTaskExcuteModel)task).AudioID;
        }
        /// <summary>
        /// The service object must implement IAudioInfoService. Its result is returned untyped, and
        /// BuildSndInf performs the AudioInf cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        internal static object LoadAudioInf(object audioService, Guid audioId)
        {
            return ((AudioInfos.IAudioInfoService)audioService).GetAudioInf(audioId);
        }
    }
}

/*
 * Turns a plan task execute model into device action data: BuildPlanTaskItems gathers up to four
 * steps into an ActionBlock, and BuildBuzzerSettings builds buzzer and audio settings or returns
 * null. Both take the model as the first argument and a ServiceContext as the second. The accessor
 * methods below cast their argument and read one property, so a wrong type throws
 * InvalidCastException and a null argument throws NullReferenceException. The ServiceContext's
 * Services container supplies the extra values for the bit, byte, pop window and audio steps, and
 * it is read again on each use.
 */
using System;
using System.Runtime.CompilerServices;

namespace PlanTaskMapping
{
    static class PlanTaskMapper
    {
        /// <summary>
        /// Each of the four flags on the model adds its own step, so the block can hold zero to
        /// four steps. A model with every flag off yields a block whose Steps collection is empty
        /// but not null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ActionModels.ActionBlock BuildPlanTaskItems(this object a, object b)
        {
            ActionModels.ActionBlock block = new ActionModels.ActionBlock();
            // The casts below require this collection to be an ActionStepList<ActionStep>;
            // otherwise the first Add throws InvalidCastException.
            block.Steps = new RuntimeSupport.StepCollection();
            // The steps are added in a fixed order: bit, byte, macro, then pop window. A model
            // with the bit and macro flags set therefore yields the bit step first and the macro
            // step second.
            if (GetIsBitSet(a))
            {
                ((CollectionModels.ActionStepList<EntryModels.ActionStep>)block.Steps).GetItems().Add((EntryModels.ActionStep)CreateBitEntry(GetBitAddress(a), GetBitValue(a), GetQptValue(GetServices(b)), GetPdlValue(GetServices(b)), GetUwyValue(GetServices(b)), GetEqagValue(GetServices(b))));
            }
            // The byte step uses the model's SettingValue as its value and takes the same four
            // Services values as the bit step.
            if (GetIsByteSet(a))
            {
                ((CollectionModels.ActionStepList<EntryModels.ActionStep>)block.Steps).GetItems().Add((EntryModels.ActionStep)CreateByteEntry(GetByteAddress(a), GetSettingValue(a), GetQptValue(GetServices(b)), GetPdlValue(GetServices(b)), GetUwyValue(GetServices(b)), GetEqagValue(GetServices(b))));
            }
            // The macro step needs only the model's MacroID and no Services value.
            if (GetIsUseMacro(a))
            {
                ((CollectionModels.ActionStepList<EntryModels.ActionStep>)block.Steps).GetItems().Add((EntryModels.ActionStep)ToMacroKey(GetMacroId(a)));
            }
            // The pop window step takes the window id and the container's GyValue, and passes
            // false as its third argument.
            if (GetIsUsePopWindow(a))
            {
                ((CollectionModels.ActionStepList<EntryModels.ActionStep>)block.Steps).GetItems().Add(DeviceInterop.InteropBridge.CreatePopWindowStep(GetWindowId(a), GetGyValue(GetServices(b)), false));
            }
            return block;
        }

        /// <summary>
        /// This returns null unless audio or buzzer is enabled, so callers must handle a null
        /// result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BuzzerModels.BuzzerSettings BuildBuzzerSettings(this object a, object b)
        {
            BuzzerModels.BuzzerSettings settings = null;
            if (GetIsUseAudio(a) || GetIsUseBuzzer(a))
            {
                settings = new BuzzerModels.BuzzerSettings();
                // When only audio is used, Flags and BuzzerTime keep the values a new
                // BuzzerSettings starts with.
                if (GetIsUseBuzzer(a))
                {
                    // Only the lowest bit is set, and any other bits in Flags are left as they
                    // are.
                    settings.Flags |= 1;
                    // The model's time is scaled by 10 and rounded to the nearest whole number,
                    // with a half rounded to the even neighbour. For example, 1.25 becomes 12.5
                    // and then 12, and 0.37 becomes 3.7 and then 4. A scaled value outside the
                    // range -0.5 to just under 65535.5 throws OverflowException.
                    settings.BuzzerTime = ToUInt16Value(GetBuzzerTime(a) * 10d);
                }
                // Audio information is looked up through the container's EyhgValue service by the
                // model's AudioID, and it stays null when audio is off.
                settings.AudioInfo = GetIsUseAudio(a) ? GetAudioInfo(GetEyhgValue(GetServices(b)), GetAudioId(a)) : null;
            }
            return settings;
        }
        /// <summary>
        /// The static constructor runs startup initialization once, before any member of this class
        /// is first used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static PlanTaskMapper()
        {
            InitializeDependencies();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsBitSet(object a)
        {
            return ((FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskExcuteModel)a).IsSetBit;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBitAddress(object a)
        {
            return ((FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskExcuteModel)a).BitAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetBitValue(object a)
        {
            return ((FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskExcuteModel)a).BitValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object a)
        {
            // The argument must be a ServiceContext. The container returned here is the object
            // that the Get…Value accessors below cast to ServiceContainer.
            return ((ServiceModels.ServiceContext)a).Services;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetQptValue(object a)
        {
            return ((ConfigModels.ServiceContainer)a).QptValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPdlValue(object a)
        {
            return ((ConfigModels.ServiceContainer)a).PdlValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUwyValue(object a)
        {
            return ((ConfigModels.ServiceContainer)a).UwyValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEqagValue(object a)
        {
            return ((ConfigModels.ServiceContainer)a).EqagValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateBitEntry(object a, bool b, object e, object g, object i, object o)
        {
            // The arguments are forwarded in the same order they are received: the address, the
            // bit value, then the Qpt, Pdl, Uwy and Eqag values.
            return DeviceInterop.InteropBridge.CreateBitStep(a, b, e, g, i, o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsByteSet(object a)
        {
            return ((FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskExcuteModel)a).IsSetByte;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetByteAddress(object a)
        {
            return ((FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskExcuteModel)a).ByteAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSettingValue(object a)
        {
            return ((FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskExcuteModel)a).SettingValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateByteEntry(object a, object b, object e, object g, object i, object o)
        {
            return DeviceInterop.InteropBridge.CreateByteStep(a, b, e, g, i, o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsUseMacro(object a)
        {
            return ((FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskExcuteModel)a).IsUseMacro;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Guid GetMacroId(object a)
        {
            return ((FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskExcuteModel)a).MacroID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToMacroKey(System.Guid a)
        {
            return DeviceInterop.InteropBridge.CreateMacroStep(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsUsePopWindow(object a)
        {
            return ((FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskExcuteModel)a).IsUsePopWindow;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Guid GetWindowId(object a)
        {
            return ((FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskExcuteModel)a).WindowId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGyValue(object a)
        {
            return ((ConfigModels.ServiceContainer)a).GyValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysTrue()
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysFalse()
        {
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsUseAudio(object a)
        {
            return ((FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskExcuteModel)a).IsUseAudio;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsUseBuzzer(object a)
        {
            return ((FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskExcuteModel)a).IsUseBuzzer;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetBuzzerTime(object a)
        {
            return ((FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskExcuteModel)a).BuzzerTime;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ushort ToUInt16Value(double a)
        {
            // Convert.ToUInt16 rounds instead of truncating and throws OverflowException when the
            // value falls outside the ushort range.
            return Convert.ToUInt16(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEyhgValue(object a)
        {
            return ((ConfigModels.ServiceContainer)a).EyhgValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Guid GetAudioId(object a)
        {
            return ((FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskExcuteModel)a).AudioID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAudioInfo(object a, System.Guid b)
        {
            // The first argument must be an AudioService. Its GetAudioInf result is returned
            // without any conversion.
            return ((AudioModels.AudioService)a).GetAudioInf(b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeDependencies()
        {
            RuntimeBootstrap.StartupInitializer.Initialize();
        }
    }
}

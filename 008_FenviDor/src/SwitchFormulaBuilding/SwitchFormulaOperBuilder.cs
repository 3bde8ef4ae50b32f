/*
 * Turns a switch part's formula-transfer settings into a build-time Oper record.
 * CreateSwitchFormulaOper reads the transfer direction from the model and sets the Oper flag for
 * that direction. It fills parameter slot 0 with the formula's numeric id and slot 1 with a
 * compiled PLC address, and fills slot 2 with a notice address only when the model enables one.
 * Inputs arrive as object and are cast inside one-line helpers, so the model must be a
 * SwitchFormulaTransferModel and the context an IBuildContext whose Services is an
 * HmiServiceContainer. Each address is compiled by RegisterCompiler.BuildAddressValue with the
 * same five services from that container.
 */
using System;

namespace SwitchFormulaBuilding
{
    internal static class SwitchFormulaOperBuilder
    {
        /// <summary>
        /// Extension on object, so it can be called on any value, but a null model or context ends
        /// in a NullReferenceException once a property is read through the null cast.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static global::FenviDor.Build.Common.Structs.Oper CreateSwitchFormulaOper(this object model, object context)
        {
            global::FenviDor.Build.Common.Structs.Oper oper = new global::FenviDor.Build.Common.Structs.Oper();
            // The direction decides both the flag and which pair of model addresses is read; any
            // other value throws below.
            global::FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFormulaTransferType transferType = GetFormulaTransferType(model);

            if (transferType == global::FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFormulaTransferType.FormulaToPlc)
            {
                // The flag differs only by direction: 2049 here, 2050 in the reverse branch.
                oper._flag = 2049U;
                // Slot 0 holds the formula as a uint id, looked up by the FormulaSourceAddress
                // Guid in the registry from the project-settings service, then wrapped by
                // VarFactory.UIntToVar.
                oper._prm[0] = (global::FenviDor.Build.Common.Structs.Var)CreateVariable(
                    GetFormulaIdByAddress(GetSourceHandle(GetServices(context)), GetFormulaSourceAddress(model)));
                // Slot 1 is the PLC target compiled from PLCAddress; GetServices is called again
                // for each argument, and the arguments are evaluated left to right.
                oper._prm[1] = (global::FenviDor.Build.Common.Structs.Var)CreateOperVariable(
                    GetPlcAddress(model),
                    GetSourceDataType(GetServices(context)),
                    GetSourceIndex(GetServices(context)),
                    GetSourceOffset(GetServices(context)),
                    GetSourceLength(GetServices(context)),
                    GetSourceFlags(GetServices(context)));
            }
            else if (transferType == global::FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFormulaTransferType.PlcToFormula)
            {
                // Same slot layout as the branch above, but the formula comes from FormulaAddress
                // and the PLC side from PLCSourceAddress.
                oper._flag = 2050U;
                oper._prm[0] = (global::FenviDor.Build.Common.Structs.Var)CreateVariable(
                    GetFormulaIdByAddress(GetSourceHandle(GetServices(context)), GetFormulaAddress(model)));
                oper._prm[1] = (global::FenviDor.Build.Common.Structs.Var)CreateOperVariable(
                    GetPlcSourceAddress(model),
                    GetSourceDataType(GetServices(context)),
                    GetSourceIndex(GetServices(context)),
                    GetSourceOffset(GetServices(context)),
                    GetSourceLength(GetServices(context)),
                    GetSourceFlags(GetServices(context)));
            }
            else
            {
                // The message appends the enum's name, or its number if undefined, to a fixed
                // text; the property is read again here instead of reusing transferType.
                throw new global::System.InvalidOperationException((string)ConcatStrings("SwitchFormulaTransferType数据异常", GetFormulaTransferType(model).ToString()));
            }

            // Slot 2 is written only when IsNoticeAddress is true; otherwise it keeps whatever the
            // Oper constructor left there.
            if (HasNoticeAddress(model))
            {
                oper._prm[2] = (global::FenviDor.Build.Common.Structs.Var)CreateOperVariable(
                    GetNoticeAddress(model),
                    GetSourceDataType(GetServices(context)),
                    GetSourceIndex(GetServices(context)),
                    GetSourceOffset(GetServices(context)),
                    GetSourceLength(GetServices(context)),
                    GetSourceFlags(GetServices(context)));
            }

            // Nothing is cached, so each call builds a fresh Oper and repeats every registry
            // lookup and address compilation.
            return oper;
        }

        /// <summary>
        /// Each helper below performs one cast and one member access; NoInlining keeps each one a
        /// separate call.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFormulaTransferType GetFormulaTransferType(
            object a
        ) => ((global::FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer.SwitchFormulaTransferModel)a).FormulaTransfer;
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object a) => ((global::BuildContexts.IBuildContext)a).Services;
        /// <summary>
        /// Returns the project-settings service, which GetFormulaIdByAddress casts to
        /// IFormulaRegistry, so that service must implement it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSourceHandle(object a) => ((global::BuildServices.HmiServiceContainer)a).ProjectSettingsService();
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Guid GetFormulaSourceAddress(
            object a
        ) => ((global::FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer.SwitchFormulaTransferModel)a).FormulaSourceAddress;
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint GetFormulaIdByAddress(object a, global::System.Guid b) => ((global::FormulaRegistries.IFormulaRegistry)a).GetFormulaId(b);
        [global::System.Runtime.CompilerServices.MethodImpl(
            global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )] internal static object CreateVariable(uint a) => global::Torvoto.Encoding.Conversion.VarFactory.UIntToVar(a);
        [global::System.Runtime.CompilerServices.MethodImpl(
            global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )] internal static object GetPlcAddress(object a) => ((global::FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer.SwitchFormulaTransferModel)a).PLCAddress;
        /// <summary>
        /// Each of these five getters returns one container service; CreateOperVariable receives
        /// them as register table, HMI project, address label, device tag library, session cache.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSourceDataType(object a) => ((global::BuildServices.HmiServiceContainer)a).RegisterTableService();
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSourceIndex(object a) => ((global::BuildServices.HmiServiceContainer)a).HmiProjectService();
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSourceOffset(object a) => ((global::BuildServices.HmiServiceContainer)a).AddressLabelService();
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSourceLength(object a) => ((global::BuildServices.HmiServiceContainer)a).DeviceTagLibraryService();
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSourceFlags(object a) => ((global::BuildServices.HmiServiceContainer)a).SessionCache();
        /// <summary>
        /// Passes the address and the five services unchanged to BuildAddressValue; the caller
        /// casts the result to Var.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateOperVariable(
            object a,
            object b,
            object c,
            object f,
            object g,
            object i
        ) => global::AddressCompiler.RegisterCompiler.BuildAddressValue(a, b, c, f, g, i);
        [global::System.Runtime.CompilerServices.MethodImpl(
            global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )] internal static global::System.Guid GetFormulaAddress(object a) => ((global::FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer.SwitchFormulaTransferModel)a).FormulaAddress;
        [global::System.Runtime.CompilerServices.MethodImpl(
            global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )] internal static object GetPlcSourceAddress(object a) => ((global::FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer.SwitchFormulaTransferModel)a).PLCSourceAddress;
        /// <summary>
        /// Both arguments are cast to string; string.Concat treats a null as empty.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object a, object b) => string.Concat((string)a, (string)b);
        /// <summary>
        /// Gates slot 2 in CreateSwitchFormulaOper, so NoticeAddress is read only when this is
        /// true.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool HasNoticeAddress(object a) => ((global::FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer.SwitchFormulaTransferModel)a).IsNoticeAddress;
        [global::System.Runtime.CompilerServices.MethodImpl(
            global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )] internal static object GetNoticeAddress(object a) => ((global::FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer.SwitchFormulaTransferModel)a).NoticeAddress;
    }
}

/*
 * Builds an InputFile binding from import settings, returning null when the import is disabled, so
 * callers must handle a null result. When the import is enabled, the path and trigger addresses
 * are each compiled into a variable, and a progress variable is added only when progress is also
 * enabled. BuildImportFile gets its services from the build context through small casting
 * accessors and passes five of them to RegisterCompiler.tLFZMMXjVV. BuildImportFileWithSelector
 * instead passes a caller-supplied selector and four services, without the register table, to
 * RegisterCompiler.CreateVarForNewAddress. The static constructor hooks the embedded resource
 * loader before any member of the class runs.
 */
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.GuiImport;
using FenviDor.Hmi.Models.Components.Common.GuiQuery;
using AddressCompiler;
using FenviDor.Hmi.Address;
using AddressInfos;
using IAddressInfo = AddressInfos.IAddressInfo;
using BuildServices;
using System;
using System.Runtime.CompilerServices;
using BuildContexts;
using EmbeddedResources;

namespace ImportBinding
{
    internal static class ImportFileBuilder
    {
        // ImportFile => InputFile
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static InputFile BuildImportFile(this object a, object b)
        {
            // Stays null when UseImport is false, so a disabled import produces no InputFile
            // rather than an empty one.
            InputFile result = null;
            if (IsImportEnabled(a))
            {
                // The service container is fetched once, but each Get*Source call below asks the
                // container for its service again.
                object services = GetServiceContext(b);
                // Both variables are compiled with the same arguments in the same order: register
                // table, project, address label, device tag library, session cache, then false.
                result = new InputFile
                {
                    _fileName = RegisterCompiler.tLFZMMXjVV(GetImportPathAddress(a), GetDataStore(services), GetReadSource(services), GetWriteSource(services), GetStatusSource(services), GetAlarmSource(services), false),
                    _trig = RegisterCompiler.tLFZMMXjVV(GetTriggerAddress(a), GetDataStore(services), GetReadSource(services), GetWriteSource(services), GetStatusSource(services), GetAlarmSource(services), false)
                };
                // _percent keeps its default unless UseProgress is true, so a progress address
                // configured while progress is off is ignored.
                if (IsProgressEnabled(a))
                {
                    result._percent = RegisterCompiler.tLFZMMXjVV(GetProgressAddress(a), GetDataStore(services), GetReadSource(services), GetWriteSource(services), GetStatusSource(services), GetAlarmSource(services), false);
                }
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static InputFile BuildImportFileWithSelector(this object a, object b, Func<IAddressInfo, int> c)
        {
            InputFile result = null;
            // The settings object is cast directly, so an argument that is not a GuiImportData
            // throws InvalidCastException here; the selector c is passed unchanged to every
            // address compilation.
            if (((GuiImportData)a).UseImport)
            {
                result = new InputFile
                {
                    _fileName = RegisterCompiler.CreateVarForNewAddress(((GuiImportData)a).PathAddress, c, ((IBuildContext)b).Services.HmiProjectService(), ((IBuildContext)b).Services.AddressLabelService(), ((IBuildContext)b).Services.DeviceTagLibraryService(), ((IBuildContext)b).Services.SessionCache()),
                    _trig = RegisterCompiler.CreateVarForNewAddress(((GuiImportData)a).TriggerAddress, c, ((IBuildContext)b).Services.HmiProjectService(), ((IBuildContext)b).Services.AddressLabelService(), ((IBuildContext)b).Services.DeviceTagLibraryService(), ((IBuildContext)b).Services.SessionCache())
                };
                if (((GuiImportData)a).UseProgress)
                {
                    result._percent = RegisterCompiler.CreateVarForNewAddress(((GuiImportData)a).ProgressAddress, c, ((IBuildContext)b).Services.HmiProjectService(), ((IBuildContext)b).Services.AddressLabelService(), ((IBuildContext)b).Services.DeviceTagLibraryService(), ((IBuildContext)b).Services.SessionCache());
                }
            }
            return result;
        }

        /// <summary>
        /// Runs once, before the first use of any member, so every accessor and builder runs with
        /// the loader hooked.
        /// </summary>
        static ImportFileBuilder()
        {
            InitializeRuntime();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsImportEnabled(object a)
        {
            return ((GuiImportData)a).UseImport;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetImportPathAddress(object a)
        {
            return ((GuiImportData)a).PathAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServiceContext(object a)
        {
            return ((IBuildContext)a).Services;
        }

        /// <summary>
        /// Each accessor casts its object argument, so a wrong argument type fails with
        /// InvalidCastException at the call site in BuildImportFile rather than inside
        /// RegisterCompiler.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDataStore(object a)
        {
            return ((HmiServiceContainer)a).RegisterTableService();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetReadSource(object a)
        {
            return ((HmiServiceContainer)a).HmiProjectService();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWriteSource(object a)
        {
            return ((HmiServiceContainer)a).AddressLabelService();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetStatusSource(object a)
        {
            return ((HmiServiceContainer)a).DeviceTagLibraryService();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAlarmSource(object a)
        {
            return ((HmiServiceContainer)a).SessionCache();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTriggerAddress(object a)
        {
            return ((GuiImportData)a).TriggerAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsProgressEnabled(object a)
        {
            return ((GuiImportData)a).UseProgress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetProgressAddress(object a)
        {
            return ((GuiImportData)a).ProgressAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeRuntime()
        {
            EmbeddedResourceLoader.EnsureHooked();
        }
    }
}

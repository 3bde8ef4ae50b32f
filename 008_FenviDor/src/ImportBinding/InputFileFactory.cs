/*
 * Turns the import settings of a GUI component (GuiImportData) into an InputFile holding variables
 * for the file-name, trigger and optional progress addresses, or null when import is off.
 * BuildInputFile passes each address to RegisterAddressBuilder.TQXmrQZSqM with five services taken
 * from the build context's service container. BuildImportInputFile instead passes each address to
 * BuildVarForNewAddress with a caller-supplied callback and four of those services, leaving out
 * the temp store. The small helpers each cast their object argument to a single type and return
 * one property or service.
 */
using System;
using BuildContexts;
using DeviceHosting;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components.Common.GuiImport;
using ItemSources;
using VariableFactories;

namespace ImportBinding {
    internal static class InputFileFactory {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static InputFile BuildInputFile(this object a, object b) {
            // Nothing is built when UseImport is false, and the method returns null. The
            // initializer runs in order, so the file-name variable is created before the trigger
            // variable. GetServices is called again for each argument and reads the Services
            // property each time.
            InputFile c = IsImportEnabled(a) ? new InputFile {
                _fileName = RegisterAddressBuilder.TQXmrQZSqM(GetPathAddress(a), GetServiceItem(GetServices(b)), GetServiceTag(GetServices(b)), GetServiceUnit(GetServices(b)), GetServiceScale(GetServices(b)), GetServiceLimit(GetServices(b)), false),
                _trig = RegisterAddressBuilder.TQXmrQZSqM(GetTriggerAddress(a), GetServiceItem(GetServices(b)), GetServiceTag(GetServices(b)), GetServiceUnit(GetServices(b)), GetServiceScale(GetServices(b)), GetServiceLimit(GetServices(b)), false)
            } : null;
            // The null check keeps the method from writing _percent when import is off. When
            // UseProgress is false, _percent keeps its default value.
            if (c != null && IsProgressEnabled(a)) {
                c._percent = RegisterAddressBuilder.TQXmrQZSqM(GetProgressAddress(a), GetServiceItem(GetServices(b)), GetServiceTag(GetServices(b)), GetServiceUnit(GetServices(b)), GetServiceScale(GetServices(b)), GetServiceLimit(GetServices(b)), false);
            }
            return c;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static InputFile BuildImportInputFile(this object a, object b, Func<AddressHandle, int> c) {
            InputFile f = null;

            if (((GuiImportData)a).UseImport) {
                // The service container is read once here and reused for all three addresses.
                var services = ((BuildContext)b).Services;

                f = new InputFile() {
                    _fileName = RegisterAddressBuilder.BuildVarForNewAddress(((GuiImportData)a).PathAddress, c, services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater()),
                    _trig = RegisterAddressBuilder.BuildVarForNewAddress(((GuiImportData)a).TriggerAddress, c, services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater())
                };

                // The progress variable is added only inside the UseImport branch. So with import
                // off the method returns null even when UseProgress is true.
                if (((GuiImportData)a).UseProgress) {
                    f._percent = RegisterAddressBuilder.BuildVarForNewAddress(((GuiImportData)a).ProgressAddress, c, services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater());
                }
            }

            return f;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsImportEnabled(object a) {
            return ((GuiImportData)a).UseImport;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPathAddress(object a) {
            return ((GuiImportData)a).PathAddress;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object a) {
            return ((BuildContext)a).Services;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServiceItem(object a) {
            // Only the TQXmrQZSqM path uses the temp store.
            return ((StudioServiceContainer)a).GetTempStore();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServiceTag(object a) {
            return ((StudioServiceContainer)a).GetHmiProjectBuilder();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServiceUnit(object a) {
            return ((StudioServiceContainer)a).GetAddressLabelService();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServiceScale(object a) {
            return ((StudioServiceContainer)a).PPgnCCAGGI();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServiceLimit(object a) {
            return ((StudioServiceContainer)a).GetTagLibraryUpdater();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTriggerAddress(object a) {
            return ((GuiImportData)a).TriggerAddress;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsProgressEnabled(object a) {
            return ((GuiImportData)a).UseProgress;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetProgressAddress(object a) {
            return ((GuiImportData)a).ProgressAddress;
        }
    }
}

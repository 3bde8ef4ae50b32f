/*
 * Builds the print description for one printing setting. It copies the max, min and average
 * switches from the settings model into bits of a ListPrint flag word, turns the chosen header and
 * footer window ids into build ids through the window manager, and attaches a trigger variable
 * built from the trigger address and five services. BuildPrintInfo drives the helpers in order.
 * Each helper casts its object argument to one concrete type and reads one member, so a settings
 * object that is not a PrinttingSettingModel, or a context that is not a BuildContext, fails with
 * an InvalidCastException when its first helper runs.
 */
using Attr = System.Runtime.CompilerServices.MethodImplAttribute;
using Mtd = System.Runtime.CompilerServices.MethodImplOptions;

namespace PrintLayout {
    static class PrintInfoBuilder {
        /// <summary>
        /// NoInlining keeps this and every helper below as a separate call that the JIT will not
        /// inline into its caller.
        /// </summary>
        [Attr(Mtd.NoInlining)]
        public static FenviDor.Build.Common.Structs.ListPrint BuildPrintInfo(
            this object settings, object context, System.Windows.Vector offset) {
            FenviDor.Build.Common.Structs.ListPrint print =
                new FenviDor.Build.Common.Structs.ListPrint();
            // Bit numbers do not follow the check order: max sets bit 9, min bit 8 and avg bit 10.
            // With max and avg on and min off, bits 9 and 10 are set and bit 8 stays as the new
            // ListPrint left it.
            if (HasPrintMax(settings)) {
                Torvoto.BitHelper.SetBitOn(ref print._flag, 9);
            }
            if (HasPrintMin(settings)) {
                Torvoto.BitHelper.SetBitOn(ref print._flag, 8);
            }
            if (HasPrintAvg(settings)) {
                Torvoto.BitHelper.SetBitOn(ref print._flag, 10);
            }
            // Header and footer are independent, and a field whose switch is off is never written.
            // Each branch fetches the services and window manager afresh rather than sharing one
            // lookup.
            if (HasPrintHeader(settings)) {
                print._headWinNo = GetBuildIdForWindow(ResolveWindowHost(
                    GetServices(context)), GetHeaderWindowId(settings));
            }
            if (HasPrintFooter(settings)) {
                print._footWinNo = GetBuildIdForWindow(ResolveWindowHost(
                    GetServices(context)), GetFooterWindowId(settings));
            }
            // Arguments run left to right: the trigger address from the settings first, then the
            // temp store, HMI project builder, address label service, compare service and tag
            // library updater. Each comes from its own services lookup, and their order must match
            // the parameters of RegisterAddressBuilder.Create. The trigger is set on every call,
            // and the cast throws if Create returns anything other than a Var.
            print._trig = (FenviDor.Build.Common.Structs.Var)CreateTriggerVar(
                GetTriggerAddress(settings), ReadTriggerSource(
                GetServices(context)), ReadTriggerBlock(GetServices(
                context)), ReadTriggerMode(GetServices(context)), ReadTriggerCompare(
                GetServices(context)), ReadTriggerValue(GetServices(context)));
            return print;
        }

        [Attr(Mtd.NoInlining)]
        internal static bool HasPrintMax(object settings) {
            return ((FenviDor.Hmi.Models.PrinttingSettingModel)settings)
                .IsPrinMax;
        }

        [Attr(Mtd.NoInlining)]
        internal static bool HasPrintMin(object settings) {
            return ((FenviDor.Hmi.Models.PrinttingSettingModel)settings).IsPrinMin
                ;
        }

        [Attr(Mtd.NoInlining)]
        internal static bool HasPrintAvg(object settings) {
            return ((FenviDor.Hmi.Models.PrinttingSettingModel)settings).IsPrinAvg
                ;
        }

        [Attr(Mtd.NoInlining)]
        internal static bool HasPrintHeader(object settings) {
            return ((FenviDor.Hmi.Models.PrinttingSettingModel)settings)
                .IsPrintHeader;
        }

        [Attr(Mtd.NoInlining)]
        internal static object GetServices(object context) {
            // Every helper that takes services below casts this result to StudioServiceContainer.
            return ((BuildContexts.BuildContext)context).Services;
        }

        [Attr(Mtd.NoInlining)]
        internal static object ResolveWindowHost(object services) {
            return ((BuildSources.StudioServiceContainer)services)
                .GetWindowManager();
        }

        /// <summary>
        /// registry is whatever ResolveWindowHost returned, so the window manager must be a
        /// WindowBuildRegistry. The build id is its GetWindowBuildId answer for the given Guid.
        /// </summary>
        [Attr(Mtd.NoInlining)]
        internal static uint GetBuildIdForWindow(object registry, System.Guid windowId) {
            return ((WindowLib.WindowBuildRegistry)registry)
                .GetWindowBuildId(windowId);
        }

        [Attr(Mtd.NoInlining)]
        internal static bool HasPrintFooter(object settings) {
            return ((FenviDor.Hmi.Models.PrinttingSettingModel)settings)
                .IsPrintFooter;
        }

        [Attr(Mtd.NoInlining)]
        internal static System.Guid GetFooterWindowId(object settings) {
            return ((FenviDor.Hmi.Models.PrinttingSettingModel)settings)
                .FooterWindow;
        }

        [Attr(Mtd.NoInlining)]
        internal static System.Guid GetHeaderWindowId(object settings) {
            return ((FenviDor.Hmi.Models.PrinttingSettingModel)settings)
                .HeaderWindow;
        }

        /// <summary>
        /// Returned untyped because it is only passed on to the address builder.
        /// </summary>
        [Attr(Mtd.NoInlining)]
        internal static object GetTriggerAddress(object settings) {
            return ((FenviDor.Hmi.Models.PrinttingSettingModel)settings)
                .TriggerAddress;
        }

        [Attr(Mtd.NoInlining)]
        internal static object ReadTriggerSource(object services) {
            return ((BuildSources.StudioServiceContainer)services).GetTempStore();
        }

        [Attr(Mtd.NoInlining)]
        internal static object ReadTriggerBlock(object services) {
            return ((BuildSources.StudioServiceContainer)services)
                .GetHmiProjectBuilder();
        }

        [Attr(Mtd.NoInlining)]
        internal static object ReadTriggerMode(object services) {
            return ((BuildSources.StudioServiceContainer)services)
                .GetAddressLabelService();
        }

        [Attr(Mtd.NoInlining)]
        internal static object ReadTriggerCompare(object services) {
            return ((BuildSources.StudioServiceContainer)services)
                .GetCompareService();
        }

        [Attr(Mtd.NoInlining)]
        internal static object ReadTriggerValue(object services) {
            return ((BuildSources.StudioServiceContainer)services)
                .GetTagLibraryUpdater();
        }

        /// <summary>
        /// Forwards its six arguments, in the same order, to RegisterAddressBuilder.Create and
        /// returns the result untyped. BuildPrintInfo casts it to Var.
        /// </summary>
        [Attr(Mtd.NoInlining)]
        internal static object CreateTriggerVar(
            object address, object source, object block, object mode, object compare, object value) {
            return BrowserVarHosts.RegisterAddressBuilder.Create(address, source, block, mode, compare, value);
        }
    }
}

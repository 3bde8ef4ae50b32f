/*
 * Searches an HMI project for addresses and replaces them, sending the work to one project service
 * per area, chosen by a root location frame. Find and FindWindowAddresses check their arguments on
 * the calling thread and then run the search inside a delegate given to
 * FenviDor.TaskExtensions.Run. Each area's service gets the options, the monitor, the callback and
 * a location started with that area's RootLocationTable frame. Replace and ReplaceAll read the
 * first frame of a location to route it back to the service that owns the area it names.
 */
using System.Threading.Tasks;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Window;
using FenviDor.Asynchronous;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Locating;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.WatchAddressTable;
using FenviDor.Hmi.SearchAndReplace;

namespace HmiAddressSearchAndReplace
{
    internal static class AddressSearchHelpers
    {
        /// <summary>
        /// 地址查找。
        /// </summary>
        /// <param name="project">所属项目。</param>
        /// <param name="options">地址搜索参数。</param>
        /// <param name="monitor">显示搜索进度条告知用户等待。</param>
        /// <param name="callback">回调搜索到的结果。</param>
        /// <param name="UniqueId">搜索的唯一标识。</param>
        /// <exception cref="ArgumentNullException"><paramref name="project"/> 或 <paramref name="options"/> 或 <paramref name="monitor" /> 或　callback为<c>null</c>。</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Task Find([NotNull] IHmiProject project, [NotNull] AddressSearchOptions options,
            [NotNull] IProgressMonitor monitor,
            [NotNull] Action<AddressSearchResult> callback, Guid? UniqueId)
        {
            // These checks run before any task is created, so a null argument throws straight to
            // the caller. UniqueId is not checked and may be null.
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            if (monitor == null)
            {
                throw new ArgumentNullException("monitor");
            }

            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }

            // The returned task is the one FenviDor.TaskExtensions.Run gives back for this
            // delegate, and every service call below happens inside it.
            return FenviDor.TaskExtensions.Run(() =>
            {
                var services = project.Services;

                // One Location is the base for every area; each service gets location.AppendNew
                // with its own root frame, which is the frame Replace and ReplaceAll later compare
                // against.
                var location = new Location();

                // Windows are searched first and for every SearchRange. This is the only search
                // that receives the unique id.
                services.WindowService.FindAddresses(options, monitor, callback, location.AppendNew(RootLocationTable.Windows), UniqueId);

                // Any range other than CurrentProject (the whole project) stops after the windows, so none of the other sources
                // are searched.
                if (options.SearchRange != SearchRange.CurrentProject)
                {
                    return;
                }

                // Reached only for CurrentProject, after the window search and before the six
                // remaining areas.
                monitor.Progress = double.NaN;

                // The remaining areas run one after another in this order: configurations,
                // devices, address labels, formulas, macros, watch address table. None of them
                // gets the unique id.
                services.ConfigurationService.FindAddress(options, monitor, callback, location.AppendNew(RootLocationTable.Configurations));
                services.DeviceService.FindAddress(options, monitor, callback, location.AppendNew(RootLocationTable.Devices));
                services.AddressLabelService.FindAddress(options, monitor, callback, location.AppendNew(RootLocationTable.AddressLabelLibrary));
                services.FormulaService.FindAddress(options, monitor, callback, location.AppendNew(RootLocationTable.Formula));
                services.MacroService.FindAddress(options, monitor, callback, location.AppendNew(RootLocationTable.Macro));
                services.WatchAddressTableLocationService.FindAddress(options, monitor, callback, location.AppendNew(RootLocationTable.WatchAddressTable));
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Task FindWindowAddresses([NotNull] IHmiProject project, [NotNull] AddressSearchOptions options,
            [NotNull] IProgressMonitor monitor,
            [NotNull] Action<AddressSearchResult> callback, Guid? uniqueId)
        {
            // Same checks as Find, made before any task exists so that null arguments throw
            // synchronously; uniqueId may be null.
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            if (monitor == null)
            {
                throw new ArgumentNullException("monitor");
            }

            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }

            return FenviDor.TaskExtensions.Run(() =>
            {
                var services = project.Services;

                var location = new Location();

                // Unlike Find, this searches only windows, whatever options.SearchRange holds.
                services.WindowService.FindAddresses(options, monitor, callback, location.AppendNew(RootLocationTable.Windows), uniqueId);
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Task FindAddressesPlaceholder([NotNull] IHmiProject project, [NotNull] AddressSearchOptions options, [NotNull] IProgressMonitor monitor, [NotNull] Action<AddressSearchResult> callback)
        {
            return null;
        }

        /// <summary>
        /// 替换地址。
        /// </summary>
        /// <param name="project">所属项目。</param>
        /// <param name="location">要替换的地址的位置。</param>
        /// <param name="options">地址替换参数。</param>
        /// <exception cref="ArgumentNullException"><paramref name="project"/> 或 <paramref name="location"/> 或 <paramref name="options"/> 为<c>null</c>。</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IAddress Replace([NotNull] IHmiProject project,
            [NotNull] Location location, [NotNull] AddressReplaceOptions options)
        {
            // Only these three arguments are checked for null.
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            if (location == null)
            {
                throw new ArgumentNullException("location");
            }

            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            // The context wraps the location. Dequeue takes its first frame, so the chosen service
            // receives the context after the root frame has been removed.
            var context = new LocatingContext(location, project);

            // The root frame picks the owning service. For example, a location whose first frame
            // is RootLocationTable.Macro goes to MacroService.ReplaceAddress.
            var rootFrame = context.Dequeue<IdentityLocationFrame>();
            var services = project.Services;

            // Frames are compared with == against each table entry in turn, and the first match
            // returns whatever IAddress its service reports.
            if (rootFrame == RootLocationTable.Windows)
            {
                return services.WindowService.ReplaceAddress(context, options);
            }

            if (rootFrame == RootLocationTable.Configurations)
            {
                return services.ConfigurationService.ReplaceAddress(context, options);
            }

            if (rootFrame == RootLocationTable.Devices)
            {
                return services.DeviceService.ReplaceAddress(context, options);
            }

            if (rootFrame == RootLocationTable.AddressLabelLibrary)
            {
                return services.AddressLabelService.ReplaceAddress(context, options);
            }

            if (rootFrame == RootLocationTable.Formula)
            {
                return services.FormulaService.ReplaceAddress(context, options);
            }

            if (rootFrame == RootLocationTable.Macro)
            {
                return services.MacroService.ReplaceAddress(context, options);
            }

            if (rootFrame == RootLocationTable.WatchAddressTable)
            {
                return services.WatchAddressTableLocationService.ReplaceAddress(context, options);
            }

            // Reached when the first frame matches none of the seven root frames, so nothing is
            // replaced.
            throw new NotRecognizedLocationFrameException(rootFrame);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ReplaceAll([NotNull] IHmiProject project,
            System.Collections.Generic.IEnumerable<LocationParameter> locations,
            object options, Action<LocationParameter, IAddress> replacedAction)
        {
            // replacedAction is not checked and is passed unchanged to every service.
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            if (locations == null)
            {
                throw new ArgumentNullException("locations");
            }

            // options is only checked for null here. Each service call below casts it to
            // AddressReplaceOptions, so an object of another type throws InvalidCastException at
            // the window call, before any replacement is made.
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            // The locations are copied to a list once, so all seven filters read the same items
            // and the source sequence is enumerated only one time.
            var list = locations.ToList();

            // Each filter casts the first frame to IdentityLocationFrame and compares it with one
            // root frame. Where is lazy, so the test runs only when the service enumerates its
            // group.
            project.Services.WindowService.ReplaceAddresses(
                list.Where(t => (IdentityLocationFrame)t.Location.Frames[0] == RootLocationTable.Windows), (AddressReplaceOptions)options,
                project, replacedAction);

            // Replacement order is windows, devices, then configurations, which differs from the
            // order Find searches in.
            project.Services.DeviceService.ReplaceAddresses(
                list.Where(t => (IdentityLocationFrame)t.Location.Frames[0] == RootLocationTable.Devices), (AddressReplaceOptions)options,
                project, replacedAction);

            project.Services.ConfigurationService.ReplaceAddresses(
                list.Where(t => (IdentityLocationFrame)t.Location.Frames[0] == RootLocationTable.Configurations),
                (AddressReplaceOptions)options, project, replacedAction);

            project.Services.AddressLabelService.ReplaceAddresses(
                list.Where(t => (IdentityLocationFrame)t.Location.Frames[0] == RootLocationTable.AddressLabelLibrary),
                (AddressReplaceOptions)options, project, replacedAction);

            project.Services.FormulaService.ReplaceAddresses(
                list.Where(t => (IdentityLocationFrame)t.Location.Frames[0] == RootLocationTable.Formula),
                (AddressReplaceOptions)options, project, replacedAction);

            project.Services.MacroService.ReplaceAddresses(
                list.Where(t => (IdentityLocationFrame)t.Location.Frames[0] == RootLocationTable.Macro),
                (AddressReplaceOptions)options, project, replacedAction);

            // A location whose first frame matches none of the seven roots appears in no group and
            // is left out without an error, unlike Replace, which throws for it.
            project.Services.WatchAddressTableLocationService.ReplaceAddresses(
                list.Where(t => (IdentityLocationFrame)t.Location.Frames[0] == RootLocationTable.WatchAddressTable),
                (AddressReplaceOptions)options, project, replacedAction);
        }
    }
}

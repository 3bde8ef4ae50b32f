/*
 * Finds and replaces addresses across an HMI project by sending each request to the project's
 * services for each area: screens (windows), configurations, devices, the address label library,
 * formulas, macros and watch address tables. Searches run inside a task and report each hit
 * through a callback. Each hit carries a location whose first frame is the root table entry of the
 * area it came from. Replace and ReplaceAll read that first frame back to send a result to the
 * service of the same area, so a result's location must keep that root frame.
 */
using System;
namespace AddressSearchAndReplace
{
    /// <summary>
    /// Represents a set of methods for global address.
    /// </summary>
    internal static class AddressSearchHelpers
    {
        /// <summary>
        /// Asynchronously finds the addresses.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static global::System.Threading.Tasks.Task Find([global::Torvoto.Annotations.NotNullAttribute()] global::FenviDor.Hmi.Project.IHmiProject project, [global::Torvoto.Annotations.NotNullAttribute()] global::FenviDor.Hmi.SearchAndReplace.Address.AddressSearchOptions options, [global::Torvoto.Annotations.NotNullAttribute()] global::FenviDor.Asynchronous.IProgressMonitor monitor, [global::Torvoto.Annotations.NotNullAttribute()] global::System.Action<global::FenviDor.Hmi.SearchAndReplace.Address.AddressSearchResult> callback, global::System.Guid? UniqueId)
        {
            // These checks run on the calling thread before any task exists, so a null argument
            // throws ArgumentNullException from the call itself rather than faulting the returned
            // task. UniqueId is not checked, and a null value is passed straight to the window
            // search.
            if (project == null)
            {
                throw new global::System.ArgumentNullException("project");
            }
            if (options == null)
            {
                throw new global::System.ArgumentNullException("options");
            }
            if (monitor == null)
            {
                throw new global::System.ArgumentNullException("monitor");
            }
            if (callback == null)
            {
                throw new global::System.ArgumentNullException("callback");
            }
            // Screens are always searched first, and only the window search receives UniqueId.
            // Each service gets a location made from a fresh root Location with its own root table
            // entry appended. Replace and ReplaceAll later route results by that entry.
            return global::FenviDor.TaskExtensions.Run(() => { global::FenviDor.Hmi.Services.FsServiceContainer container = project.Services;
                global::FenviDor.Locating.Location location = new global::FenviDor.Locating.Location();
                container.WindowService.FindAddresses(options, monitor, callback, location.AppendNew(global::FenviDor.Hmi.Locating.RootLocationTable.Windows), UniqueId);
                // Any range other than CurrentProject (the whole project) stops after the screens, so devices,
                // configurations, labels, formulas, macros and watch tables are searched only for
                // a whole-project search.
                if (options.SearchRange == global::FenviDor.Hmi.SearchAndReplace.SearchRange.CurrentProject)
                {
                    // Set to NaN once the window search has finished and before the six remaining
                    // services run.
                    monitor.Progress = double.NaN;
                    // These six run one after another in this fixed order and share one callback
                    // and one monitor. The callback can therefore receive results from several
                    // areas during a single task.
                    container.ConfigurationService.FindAddress(options, monitor, callback, location.AppendNew(global::FenviDor.Hmi.Locating.RootLocationTable.Configurations));
                    container.DeviceService.FindAddress(options, monitor, callback, location.AppendNew(global::FenviDor.Hmi.Locating.RootLocationTable.Devices));
                    container.AddressLabelService.FindAddress(options, monitor, callback, location.AppendNew(global::FenviDor.Hmi.Locating.RootLocationTable.AddressLabelLibrary));
                    container.FormulaService.FindAddress(options, monitor, callback, location.AppendNew(global::FenviDor.Hmi.Locating.RootLocationTable.Formula));
                    container.MacroService.FindAddress(options, monitor, callback, location.AppendNew(global::FenviDor.Hmi.Locating.RootLocationTable.Macro));
                    container.WatchAddressTableLocationService.FindAddress(options, monitor, callback, location.AppendNew(global::FenviDor.Hmi.Locating.RootLocationTable.WatchAddressTable));
                }
            }
            );
        }
        /// <summary>
        /// Asynchronously finds the addresses in the windows.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static global::System.Threading.Tasks.Task FindAddressesAsync([global::Torvoto.Annotations.NotNullAttribute()] global::FenviDor.Hmi.Project.IHmiProject project, [global::Torvoto.Annotations.NotNullAttribute()] global::FenviDor.Hmi.SearchAndReplace.Address.AddressSearchOptions options, [global::Torvoto.Annotations.NotNullAttribute()] global::FenviDor.Asynchronous.IProgressMonitor monitor, [global::Torvoto.Annotations.NotNullAttribute()] global::System.Action<global::FenviDor.Hmi.SearchAndReplace.Address.AddressSearchResult> callback, global::System.Guid? uniqueId)
        {
            // Same checks as Find, and like there they throw before any work is scheduled;
            // uniqueId may be null.
            if (project == null)
            {
                throw new global::System.ArgumentNullException("project");
            }
            if (options == null)
            {
                throw new global::System.ArgumentNullException("options");
            }
            if (monitor == null)
            {
                throw new global::System.ArgumentNullException("monitor");
            }
            if (callback == null)
            {
                throw new global::System.ArgumentNullException("callback");
            }
            // Unlike Find, this ignores options.SearchRange and searches only the screens, even
            // when the range is CurrentProject. uniqueId is forwarded unchanged.
            return global::FenviDor.TaskExtensions.Run(() =>
            {
                var location = new global::FenviDor.Locating.Location();
                project.Services.WindowService.FindAddresses(options, monitor, callback, location.AppendNew(global::FenviDor.Hmi.Locating.RootLocationTable.Windows), uniqueId);
            }
            );
        }
        /// <summary>
        /// Replaces the <see cref="FenviDor.Hmi.Address.IAddress" /> immediately.
        /// </summary>
        /// <param name="project">The HMI project.</param>
        /// <param name="location">The <see cref="FenviDor.Locating.Location" />.</param>
        /// <param name="options">The <see cref="FenviDor.Hmi.SearchAndReplace.Address.AddressReplaceOptions" />.</param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static global::FenviDor.Hmi.Address.IAddress Replace([global::Torvoto.Annotations.NotNullAttribute()] global::FenviDor.Hmi.Project.IHmiProject project, [global::Torvoto.Annotations.NotNullAttribute()] global::FenviDor.Locating.Location location, [global::Torvoto.Annotations.NotNullAttribute()] global::FenviDor.Hmi.SearchAndReplace.Address.AddressReplaceOptions options)
        {
            // Routes one search result back to the area service that produced it and returns that
            // service's result on the calling thread, with no task involved.
            if (project == null)
            {
                throw new global::System.ArgumentNullException("project");
            }
            if (location == null)
            {
                throw new global::System.ArgumentNullException("location");
            }
            if (options == null)
            {
                throw new global::System.ArgumentNullException("options");
            }
            // The context pairs the result's location with the project. The leading frame read
            // through Dequeue must be one of the seven root table entries that the searches
            // appended. The same context is then handed to the matching area's service.
            var context = new global::FenviDor.Hmi.Locating.LocatingContext(location, project);
            global::FenviDor.Locating.IdentityLocationFrame frame = context.Dequeue<global::FenviDor.Locating.IdentityLocationFrame>();
            // Frames are tested in the same area order that Find uses. Only the first matching
            // branch runs, and its service's return value is passed back unchanged.
            if (frame == global::FenviDor.Hmi.Locating.RootLocationTable.Windows)
            {
                return project.Services.WindowService.ReplaceAddress(context, options);
            }
            if (frame == global::FenviDor.Hmi.Locating.RootLocationTable.Configurations)
            {
                return project.Services.ConfigurationService.ReplaceAddress(context, options);
            }
            if (frame == global::FenviDor.Hmi.Locating.RootLocationTable.Devices)
            {
                return project.Services.DeviceService.ReplaceAddress(context, options);
            }
            if (frame == global::FenviDor.Hmi.Locating.RootLocationTable.AddressLabelLibrary)
            {
                return project.Services.AddressLabelService.ReplaceAddress(context, options);
            }
            if (frame == global::FenviDor.Hmi.Locating.RootLocationTable.Formula)
            {
                return project.Services.FormulaService.ReplaceAddress(context, options);
            }
            if (frame == global::FenviDor.Hmi.Locating.RootLocationTable.Macro)
            {
                return project.Services.MacroService.ReplaceAddress(context, options);
            }
            if (frame == global::FenviDor.Hmi.Locating.RootLocationTable.WatchAddressTable)
            {
                return project.Services.WatchAddressTableLocationService.ReplaceAddress(context, options);
            }
            // A leading frame that is none of the seven root entries ends here, for example in a
            // location built outside these searches.
            throw new global::FenviDor.Locating.NotRecognizedLocationFrameException(frame);
        }
        /// <summary>
        /// Replaces the addresses of the <paramref name="locations" />.
        /// </summary>
        /// <param name="project">The <see cref="FenviDor.Hmi.Project.IHmiProject" />.</param>
        /// <param name="locations">The <see cref="FenviDor.Hmi.SearchAndReplace.Address.AddressSearchResult" />s.</param>
        /// <param name="options">The <see cref="FenviDor.Hmi.SearchAndReplace.Address.AddressReplaceOptions" />.</param>
        /// <param name="replacedAction">The action which will be invoked when the address is replaced.</param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ReplaceAll([global::Torvoto.Annotations.NotNullAttribute()] global::FenviDor.Hmi.Project.IHmiProject project, global::System.Collections.Generic.IEnumerable<global::FenviDor.Hmi.SearchAndReplace.LocationParameter> locations, object options, global::System.Action<global::FenviDor.Hmi.SearchAndReplace.LocationParameter, global::FenviDor.Hmi.Address.IAddress> replacedAction)
        {
            // Unlike Replace, this takes a batch of results and hands each area service all of its
            // entries in one call instead of one at a time.
            if (project == null)
            {
                throw new global::System.ArgumentNullException("project");
            }
            if (locations == null)
            {
                throw new global::System.ArgumentNullException("locations");
            }
            // replacedAction is not checked and is passed unchanged to every service, so a null
            // value reaches each of them.
            if (options == null)
            {
                throw new global::System.ArgumentNullException("options");
            }
            // Made into a list once so that all seven Where filters below scan the same snapshot
            // instead of enumerating the caller's sequence seven times. Each filter is itself
            // deferred and is evaluated only when the receiving service enumerates it.
            var locationList = global::System.Linq.Enumerable.ToList(locations);
            // options is typed as object but must be an AddressReplaceOptions; any other type
            // throws InvalidCastException here, before any service is called.
            var replaceOptions = (global::FenviDor.Hmi.SearchAndReplace.Address.AddressReplaceOptions)options;
            // Each entry is routed by its first location frame, which must be an
            // IdentityLocationFrame or the cast inside the filter throws when the service
            // enumerates it. Entries whose root frame matches none of the seven areas are passed
            // to no service. Areas are handled in this fixed order: windows, devices,
            // configurations, labels, formulas, macros, watch tables. replacedAction therefore
            // receives results grouped by area rather than in input order.
            project.Services.WindowService.ReplaceAddresses(global::System.Linq.Enumerable.Where(locationList, t => ((global::FenviDor.Locating.IdentityLocationFrame)t.Location.Frames[0]) == global::FenviDor.Hmi.Locating.RootLocationTable.Windows), replaceOptions, project, replacedAction);
            project.Services.DeviceService.ReplaceAddresses(global::System.Linq.Enumerable.Where(locationList, t => ((global::FenviDor.Locating.IdentityLocationFrame)t.Location.Frames[0]) == global::FenviDor.Hmi.Locating.RootLocationTable.Devices), replaceOptions, project, replacedAction);
            project.Services.ConfigurationService.ReplaceAddresses(global::System.Linq.Enumerable.Where(locationList, t => ((global::FenviDor.Locating.IdentityLocationFrame)t.Location.Frames[0]) == global::FenviDor.Hmi.Locating.RootLocationTable.Configurations), replaceOptions, project, replacedAction);
            project.Services.AddressLabelService.ReplaceAddresses(global::System.Linq.Enumerable.Where(locationList, t => ((global::FenviDor.Locating.IdentityLocationFrame)t.Location.Frames[0]) == global::FenviDor.Hmi.Locating.RootLocationTable.AddressLabelLibrary), replaceOptions, project, replacedAction);
            project.Services.FormulaService.ReplaceAddresses(global::System.Linq.Enumerable.Where(locationList, t => ((global::FenviDor.Locating.IdentityLocationFrame)t.Location.Frames[0]) == global::FenviDor.Hmi.Locating.RootLocationTable.Formula), replaceOptions, project, replacedAction);
            project.Services.MacroService.ReplaceAddresses(global::System.Linq.Enumerable.Where(locationList, t => ((global::FenviDor.Locating.IdentityLocationFrame)t.Location.Frames[0]) == global::FenviDor.Hmi.Locating.RootLocationTable.Macro), replaceOptions, project, replacedAction);
            project.Services.WatchAddressTableLocationService.ReplaceAddresses(global::System.Linq.Enumerable.Where(locationList, t => ((global::FenviDor.Locating.IdentityLocationFrame)t.Location.Frames[0]) == global::FenviDor.Hmi.Locating.RootLocationTable.WatchAddressTable), replaceOptions, project, replacedAction);
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static global::System.Threading.Tasks.Task FindAddressesUnavailable([global::Torvoto.Annotations.NotNullAttribute()] global::FenviDor.Hmi.Project.IHmiProject project, [global::Torvoto.Annotations.NotNullAttribute()] global::FenviDor.Hmi.SearchAndReplace.Address.AddressSearchOptions options, [global::Torvoto.Annotations.NotNullAttribute()] global::FenviDor.Asynchronous.IProgressMonitor monitor, [global::Torvoto.Annotations.NotNullAttribute()] global::System.Action<global::FenviDor.Hmi.SearchAndReplace.Address.AddressSearchResult> callback)
        {
            return null;
        }
    }
}

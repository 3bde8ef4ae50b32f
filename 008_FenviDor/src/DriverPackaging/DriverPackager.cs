using System;
using System.Collections.Generic;
using System.IO;

using BuildContexts;
using BuildPipeline;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Build;
using FenviDor.Cache;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Models.Window;
using FenviDor.Locating;
using FenviDor.Services;
using FenviDor.Workbench;
using LocationState;

namespace DriverPackaging
{
    /// <summary>
    /// Represents a task that builds a project.
    /// </summary>
    internal partial class DriverPackager
    {
        /// <summary>
        /// Represents a value of type <see cref="IBuildMessageService"/> that identify the service use for manage build events.
        /// </summary>
        private readonly IBuildMessageService buildMessageService;
        /// <summary>
        /// Represents a value of type <see cref="IStringParser"/> that identify the service use for perform string manipulation.
        /// </summary>
        private readonly IStringParser buildOptions;
        /// <summary>
        /// Represents a value of type <see cref="IFileSystem"/> that identify the service use for manipulating files on device.
        /// </summary>
        private readonly IFileSystem fileService;
        /// <summary>
        /// Represents a value of type <see cref="IDependencyResolver"/> that identify the dependency resolver.
        /// </summary>
        private readonly IDependencyResolver dependencyResolver;
        /// <summary>
        /// Represents a value of type <see cref="IErrorPad"/> that identify a tool window that is use for showing errors.
        /// </summary>
        private readonly IErrorPad errorPad;
        /// <summary>
        /// Represents a value of type <see cref="ILoggingService"/> that identify the logging service.
        /// </summary>
        private readonly ILoggingService logger;
        /// <summary>
        /// Represents a value of type <see cref="IDeviceConfigurationService"/> that identify the device configuration service.
        /// </summary>
        private readonly IDeviceConfigurationService deviceConfigurationService;
        /// <summary>
        /// Represents a value of type <see cref="IAnalyticsMonitor"/> that identify service for manage analytics monitoring.
        /// </summary>
        private readonly IAnalyticsMonitor analyticsMonitor;
        private int driverIndex;
        /// <summary>
        /// Represents the relative directory of the AG files.
        /// </summary>
        private readonly string agFileDirectory;
        private readonly string protectionKey;

        /// <summary>
        /// Initialize a new instance of <see cref="DriverPackager"/> class with its dependencies.
        /// </summary>
        /// <param name="buildMessageService">Represents <see cref="IBuildMessageService"/> instance to assign to <see cref="buildMessageService" /> field.</param>
        /// <param name="stringParser">Represents <see cref="IStringParser"/> instance to assign to <see cref="buildOptions" /> field.</param>
        /// <param name="fileSystem">Represents <see cref="IFileSystem"/> instance to assign to <see cref="fileService" /> field.</param>
        /// <param name="dependencyResolver">Represents <see cref="IDependencyResolver"/> instance to assign to <see cref="dependencyResolver" /> field.</param>
        /// <param name="errorPad">Represents <see cref="IErrorPad"/> instance to assign to <see cref="errorPad" /> field.</param>
        /// <param name="loggingService">Represents <see cref="ILoggingService"/> instance to assign to <see cref="logger" /> field.</param>
        /// <param name="deviceConfigurationService">Represents <see cref="IDeviceConfigurationService"/> instance to assign to <see cref="deviceConfigurationService" /> field.</param>
        /// <param name="analyticsMonitor">Represents <see cref="IAnalyticsMonitor"/> instance to assign to <see cref="analyticsMonitor" /> field.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="buildMessageService"/> is a null reference -or-
        /// <paramref name="stringParser"/> is a null reference -or-
        /// <paramref name="fileSystem"/> is a null reference -or-
        /// <paramref name="dependencyResolver"/> is a null reference -or-
        /// <paramref name="errorPad"/> is a null reference -or-
        /// <paramref name="loggingService"/> is a null reference -or-
        /// <paramref name="deviceConfigurationService"/> is a null reference -or-
        /// <paramref name="analyticsMonitor"/> is a null reference.
        /// </exception>
        public DriverPackager([NotNull] IBuildMessageService buildMessageService, [NotNull] IStringParser stringParser, [NotNull] IFileSystem fileSystem, [NotNull] IDependencyResolver dependencyResolver, [NotNull] IErrorPad errorPad, [NotNull] ILoggingService loggingService, [NotNull] IDeviceConfigurationService deviceConfigurationService, [NotNull] IAnalyticsMonitor analyticsMonitor)
        {
            // Start value of the driver index counter used by later packaging steps.
            this.driverIndex = 4096;
            // Relative path under the project output; the backslashes are escaped separators for
            // Windows paths.
            this.agFileDirectory = "HMI\\System\\AgFileDir";
            this.protectionKey = "AUMEXELF";
            // Every dependency is checked here, so members may use these fields without null
            // checks.
            this.buildMessageService = buildMessageService ?? throw new System.ArgumentNullException("buildMessageService");
            this.buildOptions = stringParser ?? throw new System.ArgumentNullException("stringParser");
            this.fileService = fileSystem ?? throw new System.ArgumentNullException("fileSystem");
            this.dependencyResolver = dependencyResolver ?? throw new System.ArgumentNullException("dependencyResolver");
            this.errorPad = errorPad ?? throw new System.ArgumentNullException("errorPad");
            this.logger = loggingService ?? throw new System.ArgumentNullException("loggingService");
            this.deviceConfigurationService = deviceConfigurationService ?? throw new System.ArgumentNullException("deviceConfigurationService");
            this.analyticsMonitor = analyticsMonitor ?? throw new System.ArgumentNullException("analyticsMonitor");
        }

        /// <summary>
        /// Clears temporary table values.
        /// </summary>
        /// <param name="state">Not used.</param>
        private void SyncTableCacheKeys(object state)
        {
            // The key list is read through a conditional cast, so a missing entry or one of
            // another type yields null and only the list entry itself is removed below.
            List<string> keys = (FenviDor.CacheService.Instance.Get("Table_Cache_Keys") as CacheObject<List<string>>)?.GetCacheObject();
            if (keys != null)
            {
                foreach (var key in keys)
                {
                    FenviDor.CacheService.Instance.Remove(key);
                }
            }

            // The list entry is removed even when it was absent or held no keys, so the next run
            // starts from an empty key set.
            FenviDor.CacheService.Instance.Remove("Table_Cache_Keys");
        }

        /// <summary>
        /// Gets the location that the specified frames point to below <paramref name="root"/>.
        /// </summary>
        /// <param name="frames">The location frames.</param>
        /// <param name="root">The location to start from.</param>
        /// <returns>The resolved location.</returns>
        private static Location ResolveLocation(object frames, object root)
        {
            // Both arguments are typed as object; a value of another type throws
            // InvalidCastException here rather than returning a location.
            var a = (LocationFrames)frames;
            var b = (Location)root;
            // Window locations need the window and then either the graphics table with a page or
            // the properties table, so they take a longer path than other root tables.
            if (a.RootTable == RootLocationTable.Windows)
            {
                // A page means the item sits on a graphics page of the window; without one the
                // item is taken as a window property.
                if (a.Page != null)
                {
                    return b / a.RootTable / a.Window / WindowLocationTable.Graphics / a.Page / a.Item;
                }

                return b / a.RootTable / a.Window / WindowLocationTable.Properites / a.Item;
            }
            else if (a.Item != null)
            {
                return b / a.RootTable / a.Item;
            }

            return b / a.RootTable;
        }

        /// <summary>
        /// Gets the specified error message.
        /// </summary>
        /// <param name="a">The location frames of the error.</param>
        /// <returns>The error message.</returns>
        private string GetCrushMessage(LocationFrames a)
        {
            // The branches follow the same window, page and property split as ResolveLocation, so
            // a message names the same place the location points to.
            if (a.RootTable == RootLocationTable.Windows)
            {
                if (a.Page != null)
                {
                    // The window file path and page name are appended directly after the resource
                    // text with no separator, so the resource text supplies any spacing.
                    return this.buildOptions.Parse("${res:Build_CrushException}") + a.Window.FilePath + a.Page.Name;
                }

                return this.buildOptions.Parse("${res:Build_WindowPropertyCrushException}") + a.Window.FilePath;
            }
            else if (a.RootTable == RootLocationTable.Configurations)
            {
                // This branch reads the item name, so a configuration location without an item
                // throws NullReferenceException.
                return this.buildOptions.Parse("${res:Build_GlobalSettingsCrushException}") + a.Item.Name;
            }
            else if (a.RootTable == RootLocationTable.Devices)
            {
                return this.buildOptions.Parse("${res:Build_CommunicationConnectionCrushException}");
            }
            else if (a.RootTable == RootLocationTable.Formula)
            {
                return this.buildOptions.Parse("${res:Build_RecipeCrushException}");
            }
            else if (a.RootTable == RootLocationTable.Macro)
            {
                return this.buildOptions.Parse("${res:Build_MacroCrushException}");
            }
            else if (a.RootTable == RootLocationTable.WatchAddressTable)
            {
                return this.buildOptions.Parse("${res:Buid_WatchAddressException}");
            }

            // Root tables without a branch here give an empty message rather than throwing.
            return string.Empty;
        }

        /// <summary>
        /// Writes the device and global configurations and reports errors.
        /// </summary>
        /// <param name="errorCallback">The delegate to call when an error occurs.</param>
        /// <param name="buildContext">The service to manage all of build used-service. </param>
        /// <returns><see langword="true"/> if the configurations were written; otherwise <see langword="false"/>.</returns>
        private bool TryBuildCore(Action<Error> errorCallback, ProjectBuildContext buildContext)
        {
            // Device configurations are written before the global configuration, so an IOException
            // in a device file leaves the global file unwritten.
            try
            {
                this.BuildDeviceConfigs(buildContext);
                this.PackageGlobalConfig(buildContext.Services.GetProjectModel().Global, buildContext.GetProjectDirectory());
            }
            catch (System.IO.IOException exception)
            {
                // The error carries no location, since the failure is not tied to a project item.
                errorCallback(new Error(null, exception));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the configurations of all devices of the project.
        /// </summary>
        /// <param name="buildContext">The context of the build.</param>
        private void BuildDeviceConfigs(IBuildContext buildContext)
        {
            // The folder created is the parent of the output directory, so it exists before the
            // connection packagers, which receive the whole context.
            DirectoryName filePath = buildContext.OutputDirectory.GetParentDirectory().Value;
            this.fileService.CreateDirectory(filePath, this.buildOptions);

            // The cast assumes the project model is an HMIProjectModel; any other model throws
            // InvalidCastException.
            var hmiProjectModel = (HMIProjectModel)buildContext.Project.Document.Model;
            // The local and Ethernet connections receive the whole context while service, printer
            // and keyboard drivers receive only the output directory.
            this.PackageLocalConnection(hmiProjectModel.LocalConnection, buildContext);
            this.PackageEthernetConnection(hmiProjectModel.EthernetConnection, buildContext);
            this.PackageServiceDrivers(hmiProjectModel.Service, buildContext.OutputDirectory);
            this.PackagePrinterDriver(hmiProjectModel.Printer, buildContext.OutputDirectory);
            this.DeployKeyboardDriver(hmiProjectModel.Keyboard, buildContext.OutputDirectory);
        }
    }
}

namespace Fd2000Conversion
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.IO;
    using global::System.Linq;
    using global::System.Text;
    using global::Torvoto.Annotations;
    using global::Torvoto.Core;
    using global::FenviDor.Asynchronous;
    using global::FenviDor.Hmi.Device.Configuration;
    using global::FenviDor.Hmi.Transform.Fd2000.Data;
    using global::FenviDor.Workbench;

    /// <summary>
    /// Transform Fd2000 project to Fd2001 project.
    /// </summary>
    internal class HmiProjectConverter
    {
        /// <summary>
        /// Dictionary used to convert window ids to guids, because Fd2001 use GUID instead of int.
        /// It will be initialized in <see cref="BuildLookups"/> function.
        /// </summary>
        private Dictionary<int, Guid> windowIdToGuid;

        /// <summary>
        /// Dictionary used to convert macro ids to guids, because Fd2001 use GUID instead of int.
        /// It will be initialized in <see cref="BuildLookups"/> function.
        /// </summary>
        private Dictionary<int, Guid> macroIdToGuid;

        /// <summary>
        /// Dictionary used to convert window ids to common window ids.
        /// Key is window id, value is common window id.
        /// It will be initialized in <see cref="BuildLookups"/> function.
        /// </summary>
        private Dictionary<int, int> windowIdToCommonWindowId;

        /// <summary>
        /// Dictionary used to convert label names to guid.
        /// Key is label name, value is label guid.
        /// It will be initialized in <see cref="BuildLookups"/> function.
        /// </summary>
        private Dictionary<string, Guid> lableNameToGuid;

        /// <summary>
        /// Gets the source configuration.
        /// </summary>
        [NotNull]
        public FdConfiguration SourceConfiguration
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the target HMI configuration.
        /// </summary>
        [NotNull]
        public IHmiConfiguration TargetConfiguration
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the output directory.
        /// </summary>
        [NotNull]
        public string OutputDirectory
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the progress monitor.
        /// </summary>
        [NotNull]
        public IProgressMonitor ProgressMonitor
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the error callback.
        /// </summary>
        [NotNull]
        public Action<Error> ErrorCallback
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the source project.
        /// </summary>
        [NotNull]
        public EvProject SourceProject
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the HMI source project.
        /// </summary>
        [NotNull]
        public HmiProject HmiProject
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the HMI source HMI.
        /// </summary>
        [NotNull]
        public Hmi SourceHmi
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the output category.
        /// </summary>
        [NotNull]
        public IOutputCategory OutputCategory
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HmiProjectConverter"/> class.
        /// </summary>
        /// <param name="sourceProject">The source project.</param>
        /// <param name="hmiProject">The hmi project.</param>
        /// <param name="sourceHmiProjectId">The source hmi project id.</param>
        /// <param name="sourceHmiConfiguration">The source configuration.</param>
        /// <param name="targetHmiConfiguration">The target HMI configuration.</param>
        /// <param name="outputDirectory">The output directory.</param>
        /// <param name="progressMonitor">The progress monitor.</param>
        /// <param name="errorCallback">The error callback.</param>
        /// <param name="outputCategory">The output category.</param>
        public HmiProjectConverter(
            [NotNull] EvProject sourceProject,
            [NotNull] HmiProject hmiProject,
            int sourceHmiProjectId,
            [NotNull] FdConfiguration sourceHmiConfiguration,
            [NotNull] IHmiConfiguration targetHmiConfiguration,
            [NotNull] string outputDirectory,
            [NotNull] IProgressMonitor progressMonitor,
            [NotNull] Action<Error> errorCallback,
            [NotNull] IOutputCategory outputCategory)
        {
            // Null checks run before any property is assigned, so a failed construction leaves no
            // partly filled instance.
            if (sourceHmiConfiguration == null)
            {
                throw new ArgumentNullException("sourceHmiConfiguration");
            }

            if (targetHmiConfiguration == null)
            {
                throw new ArgumentNullException("targetHmiConfiguration");
            }

            if (outputDirectory == null)
            {
                throw new ArgumentNullException("outputDirectory");
            }

            if (progressMonitor == null)
            {
                throw new ArgumentNullException("progressMonitor");
            }

            if (errorCallback == null)
            {
                throw new ArgumentNullException("errorCallback");
            }

            if (outputCategory == null)
            {
                throw new ArgumentNullException("outputCategory");
            }

            if (sourceProject == null)
            {
                throw new ArgumentNullException("sourceProject");
            }

            if (hmiProject == null)
            {
                throw new ArgumentNullException("hmiProject");
            }

            this.SourceProject = sourceProject;
            this.HmiProject = hmiProject;
            this.SourceConfiguration = sourceHmiConfiguration;
            this.TargetConfiguration = targetHmiConfiguration;
            this.OutputDirectory = outputDirectory;
            this.ProgressMonitor = progressMonitor;
            this.ErrorCallback = errorCallback;
            this.OutputCategory = outputCategory;

            // get Fd2000 Hmi that should be transformed.
            this.SourceHmi = sourceProject.Hmis.First(t => t.ProjectId == sourceHmiProjectId);
        }

        /// <summary>
        /// Builds the lookup dictionaries.
        /// </summary>
        public void BuildLookups()
        {
            // Keys are window ProjectId values, so two windows sharing an id make ToDictionary
            // throw ArgumentException. This line runs GetCommonWindowIdForWindow for every window,
            // which reads SourceHmi set in the constructor.
            this.windowIdToCommonWindowId = this.HmiProject.Windows.ToDictionary(o => o.ProjectId, this.GetCommonWindowIdForWindow);
            // A fresh Guid is drawn for each window on every call, so calling BuildLookups again
            // replaces all earlier window, macro and label guids; values already handed out no
            // longer match.
            this.windowIdToGuid = this.HmiProject.Windows.ToDictionary(o => o.ProjectId, o => Guid.NewGuid());
            // Macro ids must be unique for ToDictionary to succeed; each gets its own new guid.
            this.macroIdToGuid = this.HmiProject.Macros.ToDictionary(o => o.Id, o => Guid.NewGuid());
            // ToDictionary throws ArgumentException on a duplicate label name or a null name, so
            // every text object name in the source project must be distinct and non-null.
            this.lableNameToGuid = this.SourceProject.TextObjects.ToDictionary(o => o.Name, o => Guid.NewGuid());
        }

        /// <summary>
        /// Gets the window guid.
        /// </summary>
        /// <param name="o">The Fd2000 window id.</param>
        /// <returns>The Fd2001 window guid.</returns>
        public Guid GetWindowGuid(int o)
        {
            // An unknown window id yields Guid.Empty instead of throwing, so callers must treat
            // Guid.Empty as "no such window". Calling this before BuildLookups throws
            // NullReferenceException because the dictionary is still null.
            if (!this.windowIdToGuid.ContainsKey(o))
            {
                return Guid.Empty;
            }

            return this.windowIdToGuid[o];
        }

        /// <summary>
        /// Gets the macro guid.
        /// </summary>
        /// <param name="o">The Fd2000 macro id.</param>
        /// <returns>The Fd2001 macro guid.</returns>
        public Guid GetMacroGuid(int o)
        {
            // An unknown macro id yields Guid.Empty, the same convention as GetWindowGuid.
            if (!this.macroIdToGuid.ContainsKey(o))
            {
                return Guid.Empty;
            }

            return this.macroIdToGuid[o];
        }

        /// <summary>
        /// Gets the common window id for specified window id.
        /// </summary>
        /// <param name="o">The specified window id.</param>
        /// <returns>The common window id.</returns>
        public int GetWindowCommonId(int o)
        {
            // Unlike the guid getters there is no fallback here: an id that was not among the
            // windows throws KeyNotFoundException, and calling this before BuildLookups throws
            // NullReferenceException.
            return this.windowIdToCommonWindowId[o];
        }

        /// <summary>
        /// Gets the common window id for specified window.
        /// </summary>
        /// <param name="window">The specified window.</param>
        /// <returns>The common window id.</returns>
        private int GetCommonWindowIdForWindow([NotNull] Window window)
        {
            if (window == null)
            {
                throw new ArgumentNullException("window");
            }

            // The confirm window is tested before the id 0 case, so if ConfirmFrm is 0 the window
            // with id 0 gets 4 rather than CommonWindow.
            if (window.ProjectId == this.SourceHmi.Info.ExtInfo.ConfirmFrm)
            {
                return 4;
            }

            if (window.ProjectId == 0)
            {
                // Window id 0 takes the common window id stored in the source HMI info; any other
                // window maps to its own id.
                return this.SourceHmi.Info.ExtInfo.CommonWindow;
            }

            return window.ProjectId;
        }

        /// <summary>
        /// Gets the lable guid.
        /// </summary>
        /// <param name="o">The Fd2000 lable name.</param>
        /// <returns>The Fd2001 lable guid.</returns>
        public Guid GetTextGuid(string o)
        {
            // An unknown label name yields Guid.Empty. A null name throws ArgumentNullException
            // from ContainsKey. Name matching is case-sensitive because the dictionary uses the
            // default string comparer.
            if (!this.lableNameToGuid.ContainsKey(o))
            {
                return Guid.Empty;
            }

            return this.lableNameToGuid[o];
        }
    }
}

/*
 * Holds what one project build needs: the project file, its folder, the shared studio service
 * container, and window, item kind and sub-CPU selectors that callers set freely. The constructor
 * rejects a null message or logging service. Initialize must run before ProjectFile,
 * ProjectDirectory or Services are read, since they stay null until then. Message forwards a line
 * to the message service.
 */
namespace ProjectBuildSupport
{
    using DeviceHosting;
    using Torvoto;
    using Torvoto.Annotations;
    using Torvoto.Services;
    using FenviDor.Build;
    using FenviDor.Hmi.Services;

    using System;

    internal class BuildProjectController : BuildContexts.BuildContext
    {
        /// <summary>
        /// Typed as object, so Message casts it back to IBuildMessageService, which the constructor
        /// guarantees it is.
        /// </summary>
        private readonly object _buildMessageService;
        private StudioServiceContainer _services;
        private FileName _projectFilePath;
        private DirectoryName _basePath;
        
        public StudioServiceContainer Services
        {
            get { return _services; }
            private set { _services = value; }
        }

        public FileName ProjectFile
        {
            get { return _projectFilePath; }
            private set { _projectFilePath = value; }
        }

        public DirectoryName ProjectDirectory
        {
            get { return _basePath; }
            private set { _basePath = value; }
        }

        public Guid CurrentWindow { get; set; }

        public BuildItemType BuildItemKind { get; set; }

        /// <summary>
        /// Nullable and left null unless a caller assigns an index.
        /// </summary>
        public int? CurrentSubCPUIndex { get; set; }

        private readonly ILoggingService _loggingService;

        public ILoggingService LoggingService { get { return _loggingService; } }

        public BuildProjectController([NotNull] IBuildMessageService buildMessageService, [NotNull] ILoggingService loggingService)
        {
            if (buildMessageService == null)
                throw new ArgumentNullException("buildMessageService");
            if (loggingService == null)
                throw new ArgumentNullException("loggingService");

            _buildMessageService = buildMessageService;
            _loggingService = loggingService;
        }
        
        public void Initialize([NotNull] FileName projectFileName)
        {
            if (projectFileName == null)
                throw new ArgumentNullException("projectFileName");
            this.ProjectFile = projectFileName;

            // The directory is always derived from the file just given, so the two stay
            // consistent.
            ProjectDirectory = projectFileName.GetParentDirectory();
            Services = StudioServiceContainer.GetInstance();
        }

        public void Message(string msg)
        {
            (_buildMessageService as IBuildMessageService).AppendLine(msg);
        }
    }
}

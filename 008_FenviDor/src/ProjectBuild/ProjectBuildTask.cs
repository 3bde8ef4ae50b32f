/*
 * Runs the package step of a project build only when tracked metadata shows changed files and the
 * global configuration enables the step, then saves the metadata. BuildAsync returns true when the
 * step is skipped or succeeds. It returns false after passing an error to the caller's callback.
 * Services come from the constructor and the dependency resolver.
 */
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.Configurations.GlobalConfig;
using MetadataContainer;
using ProjectPackager;
using System;
using System.Threading.Tasks;

namespace ProjectBuild
{
    internal class ProjectBuildTask
    {
        public async Task<bool> BuildAsync(
           [NotNull] DirectoryName projectDirectory,
           [NotNull] Action<Error> errorCallback,
           [NotNull] IProgressMonitor progressMonitor)
        {
            MetadataLoader metadataLoader = _resolver.Resolve<MetadataLoader>();
            // Initialize must run before AnyFileChanged is read. With no changes the method
            // returns without loading configuration or saving metadata.
            metadataLoader.Initialize(projectDirectory);

            if (!metadataLoader.AnyFileChanged)
            {
                _loggingService.Info("Already decompiled.Skip it.");

                return true;
            }

            var projectConfig = GlobalConfigModel.Load(HmiPathManager.Configurations.GetGlobalConfigFileName(projectDirectory));

            if (!projectConfig.DecompileIsEnabled)
            {
                // A disabled step still records the current metadata before succeeding.
                metadataLoader.SaveMetadatas();

                return true;
            }
            progressMonitor.TaskName = _stringParser.Parse("${res:Build_PackagingTaskName}");

            var error = await PackageDecompiler.Decompile(
                projectDirectory,
                projectConfig.DecompilePassword,
                _fileSystem,
                _stringParser);

            // The task name is cleared once the awaited call returns, whether or not it reported
            // an error.
            progressMonitor.TaskName = null;

            if (error != null)
            {
                errorCallback(error);

                // Metadata is not saved on failure, so the stored state stays as it was before
                // this build.
                return false;
            }

            metadataLoader.SaveMetadatas();

            return true;
        }

        public ProjectBuildTask(
            [NotNull] IDependencyResolver resolver,
            [NotNull] ILoggingService loggingService,
            [NotNull] IStringParser stringParser,
            IFileSystem fileSystem)
        {
            if (resolver == null)
                throw new ArgumentNullException("resolver");

            if (loggingService == null)
                throw new ArgumentNullException("loggingService");

            if (stringParser == null)
                throw new ArgumentNullException("stringParser");

            _resolver = resolver;
            _loggingService = loggingService;
            _stringParser = stringParser;
            // fileSystem is not null-checked and is handed to the package step as is.
            _fileSystem = fileSystem;
        }

        private readonly IDependencyResolver _resolver;
        private readonly ILoggingService _loggingService;
        private readonly IStringParser _stringParser;
        private readonly IFileSystem _fileSystem;
    }
}

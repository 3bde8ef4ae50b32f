using System;
using System.Threading.Tasks;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Build.Metadata;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.Configurations.GlobalConfig;
using Microsoft.Threading.Tasks;
using Mrsp8t2QLRPfivFNG4k;


namespace Decompilation
{
    internal class DecompileFeature
    {
        private readonly object _resolver;
        private readonly object _loggingService;
        private readonly object _stringParser;
        private readonly object _fileSystem;

        /// <summary>
        /// Throws ArgumentNullException when the resolver, logging service or string parser is
        /// null. The file system is stored as given.
        /// </summary>
        public DecompileFeature([NotNull] IDependencyResolver resolver, [NotNull] ILoggingService loggingService,
            [NotNull] IStringParser stringParser, IFileSystem fileSystem)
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
            _fileSystem = fileSystem;
        }

        //执行demercile
        public async Task<bool> RunDecompileAsync(DirectoryName projectDirectory, Action<Error> errorCallback,
            IProgressMonitor progressMonitor)
        {
            // A metadata provider is resolved on each call and must be initialized with the
            // directory before AnyFileChanged is read.
            var metadataManager = ((IDependencyResolver)_resolver).Resolve<MetadataProvider>();
            metadataManager.Initialize(projectDirectory);
            // With no changed files the run counts as successful, and the global configuration is
            // never loaded.
            if (!metadataManager.AnyFileChanged)
            {
                ((ILoggingService)_loggingService).Info("Already decompiled.Skip it.");
                return true;
            }

            var globalConfig =
                (GlobalConfigModel)
                    GlobalConfigModel.Load(HmiPathManager.Configurations.GetGlobalConfigFileName(projectDirectory));

            if (!globalConfig.DecompileIsEnabled)
            {
                metadataManager.SaveMetadatas();
                return true;
            }

            progressMonitor.TaskName = ((IStringParser)_stringParser).Parse("${res:Build_PackagingTaskName}");
            Error error = await DecompileData.Logical.Decompile(projectDirectory, (string)globalConfig.DecompilePassword, (IFileSystem)_fileSystem, (IStringParser)_stringParser);
            progressMonitor.TaskName = null;
            if (error != null)
            {
                // After an error the metadata is left unsaved, and the method returns false.
                errorCallback.Invoke(error);
                return false;
            }

            metadataManager.SaveMetadatas();
            return true;
        }
    }
}

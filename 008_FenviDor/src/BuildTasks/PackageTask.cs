/*
 * Packages a directory only when the analyzer resolved for it reports changed files, and saves the
 * analyzer's metadata only after a build that returned no error. True means either nothing changed
 * or the build succeeded; false means the error went to the caller's callback.
 */
namespace BuildTasks
{
    using System;
    using Packaging;
    using PackageAnalysis;

    internal class PackageTask
    {
        /// <summary>
        /// The three dependencies are held as object and cast back to their interface types at each
        /// use; the constructor guarantees that none is null.
        /// </summary>
        private readonly object _resolver;
        private readonly object _loggingService;
        private readonly object _stringParser;

        public PackageTask([Torvoto.Annotations.NotNull] Torvoto.Infrastructure.IDependencyResolver resolver,
            [Torvoto.Annotations.NotNull] Torvoto.Services.ILoggingService loggingService,
            [Torvoto.Annotations.NotNull] Torvoto.Services.IStringParser stringParser)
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
        }

        public bool PackageDirectory(Torvoto.DirectoryName rcmsDirectoryName, Action<FenviDor.Asynchronous.Error> doWhileFailed)
        {
            var robotManager = ((Torvoto.Infrastructure.IDependencyResolver)_resolver).Resolve<PackageAnalyzer>();
            // Initialize must run before AnyFileChanged is read.
            robotManager.Initialize(rcmsDirectoryName);
            if (!robotManager.AnyFileChanged)
            {
                ((Torvoto.Services.ILoggingService)_loggingService).Info("Already packaged.Skip it.");
                return true;
            }

            var error = PackageBuilder.PackageProject(rcmsDirectoryName, (Torvoto.Services.IStringParser)_stringParser);
            if (error != null)
            {
                // A null callback is only dereferenced here, so it throws only when packaging
                // fails; SaveMetadatas is skipped on this path.
                doWhileFailed.Invoke(error);
                return false;
            }
            robotManager.SaveMetadatas();
            return true;
        }
    }
}

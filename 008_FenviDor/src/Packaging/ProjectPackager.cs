/*
 * Packages a project directory by validating it and then recording its state through
 * PackageMetadata, doing nothing when that metadata reports no changed files. When the current HMI
 * configuration lists sub-CPUs, each sub-CPU folder in turn is also validated after a folder swap.
 * The main output folder is parked in "Bin_temp", each sub-CPU folder is moved into its place,
 * validated and moved back, and the finally block puts everything back even after a failure.
 * Errors go to the caller's callback and make TryPackage return false.
 */
namespace Packaging {
    using System;
    using System.IO;
    using Torvoto;
    using Torvoto.Annotations;
    using Torvoto.Infrastructure;
    using Torvoto.Services;
    using FenviDor.Asynchronous;
    using FenviDor.Project;
    using kQBjkjnEXPjHB61tJxm;
    using O8xtpF9erYwh4TW6wp;
    using CYNv748LihMOLXJDIGM;
        internal class ProjectPackager {
        private readonly IDependencyResolver resolver;
        private readonly ILoggingService loggingService;
        private readonly IStringParser stringParser;
        /// <summary>
        /// Each dependency is required; a null one throws ArgumentNullException naming that
        /// parameter.
        /// </summary>
        public ProjectPackager([NotNull] IDependencyResolver resolver, [NotNull] ILoggingService loggingService, [NotNull] IStringParser stringParser) {
            if ((object)resolver == null) {
                throw new ArgumentNullException("resolver");
            }
            if ((object)loggingService == null) {
                throw new ArgumentNullException("loggingService");
            }
            if ((object)stringParser == null) {
                throw new ArgumentNullException("stringParser");
            }
            this.resolver = resolver;
            this.loggingService = loggingService;
            this.stringParser = stringParser;
        }

        /// <summary>
        /// Returns true when nothing changed or every validation passes; otherwise it hands the
        /// Error to action and returns false.
        /// </summary>
        public bool TryPackage(DirectoryName projectDirectory, Action<Error> action) {
            var metadata = resolver.Resolve<PackageMetadata>();
            metadata.Initialize(projectDirectory);
            // Skipping here also skips SaveMetadatas, so the stored state is left as it was.
            if (!metadata.AnyFileChanged) {
                loggingService.Info("Already packaged.Skip it.");
                return true;
            }
            Error error = ProjectValidator.xJ2tA2EVNs(projectDirectory, stringParser);
            if (error != null) {
                action.Invoke(error);
                return false;
            }
            var hmiConfig = FsProjectService.GetCurrentHMIInfo()?.HMIConfig;
            // A null HMI info, null config or empty sub-CPU list skips the folder swapping
            // entirely.
            if (hmiConfig != null && hmiConfig.SubCPUs != null && hmiConfig.SubCPUs.Count > 0) {
                DirectoryName binDirectory = PathResolver.fHEFtY3unO((string)(PathName)projectDirectory);
                string tempDirectory = Path.Combine((string)(PathName)projectDirectory, "Bin_temp");
                // The sub-CPU folder that currently sits at the bin location, if any.
                string occupyingSubCpuDirectory = null;
                try {
                    // A leftover Bin_temp is removed first, since Directory.Move throws when its
                    // destination already exists.
                    if (Directory.Exists(tempDirectory)) {
                        Directory.Delete(tempDirectory, true);
                    }

                    if (!Directory.Exists((string)(PathName)binDirectory)) {
                        action.Invoke(new Error(stringParser.Format("${res:AutoRecover_SourceProjectDirectoryNotExists}", new object[] { binDirectory }), null));
                        return false;
                    }

                    // Frees the bin location, so with two sub-CPUs the folders for indexes 0 and 1
                    // can each occupy it in turn.
                    Directory.Move((string)(PathName)binDirectory, tempDirectory);
                    for (int i = 0; i < hmiConfig.SubCPUs.Count; i++) {
                        string subCpuDirectory = Path.Combine((string)(PathName)projectDirectory, PathResolver.hUMFWKslxW(i));
                        Directory.Move(subCpuDirectory, (string)(PathName)binDirectory);
                        // Recorded right after the move in, so the finally block knows which
                        // folder to return if validation or the move back throws.
                        occupyingSubCpuDirectory = subCpuDirectory;
                        error = ProjectValidator.xJ2tA2EVNs(projectDirectory, stringParser);
                        Directory.Move((string)(PathName)binDirectory, subCpuDirectory);
                        occupyingSubCpuDirectory = null;
                        // Checked only after the move back, so the folder layout is restored
                        // before the first failing sub-CPU ends the loop.
                        if (error != null) {
                            action.Invoke(error);
                            return false;
                        }
                    }
                }
                catch (Exception ex) {
                    loggingService.Error(ex.Message, ex);
                    action.Invoke(new Error(ex.Message, ex));
                    return false;
                }
                finally {
                    // A sub-CPU folder still sitting at the bin location goes back first. The main
                    // output is restored only when the bin location is empty, so a sub-CPU folder
                    // that could not be moved back is not overwritten.
                    if (occupyingSubCpuDirectory != null && Directory.Exists((string)(PathName)binDirectory) && !Directory.Exists(occupyingSubCpuDirectory)) {
                        try {
                            Directory.Move((string)(PathName)binDirectory, occupyingSubCpuDirectory);
                        }
                        catch (Exception ex) {
                            loggingService.Error(ex.Message, ex);
                        }
                    }
                    // The parked main output returns only to an empty bin location.
                    if (Directory.Exists(tempDirectory) && !Directory.Exists((string)(PathName)binDirectory)) {
                        Directory.Move(tempDirectory, (string)(PathName)binDirectory);
                    }
                }

            }
            // Reached only when every check passed.
            metadata.SaveMetadatas();
            return true;
        }

    }
}

/*
 * Reopens the most recent project and records in a flag file in the config directory when that
 * attempt failed. CanLoadLastClosedProject returns true only if a recent project exists and the
 * flag file is absent. LoadLastClosedProject creates the flag after any failure other than
 * ProjectLoadException, so later checks skip the automatic load, and it rethrows in both cases.
 * CleanFlagFile deletes the flag again and logs rather than throws if that fails.
 */
using FenviDor.Hmi.Project;
using FenviDor.Services.Fs;
using System;
using System.IO;
using System.Linq;

namespace FenviDor.Project
{
    class LastClosedProjectLoader
    {
        private readonly string _lastClosedProjectLoadedFlagFileName = Path.Combine(PathManager.ConfigDirectory, "LastClosedProjectLoadedFaild.Flag");

        public bool CanLoadLastClosedProject()
        {
            if (RecentProjects.GetRecentProjects().Projects.FirstOrDefault() == null)
            {
                return false;
            }

            return !File.Exists(_lastClosedProjectLoadedFlagFileName);
        }

        /// <summary>Loads it through the loader given (the host's project loader), else the project service.</summary>
        public void LoadLastClosedProject(Action<string> load = null)
        {
            // First throws when the recent list is empty, so callers check
            // CanLoadLastClosedProject before calling this.
            var file = RecentProjects.GetRecentProjects().Projects.First();

            try
            {
                (load ?? FsProjectService.LoadProject)(file);
            }
            catch (Exception ex)
            {
                if (ex is ProjectLoadException)
                {
                    throw;
                }
                //flag file.
                File.Create(_lastClosedProjectLoadedFlagFileName).Dispose();
                throw;
            }
        }

        public void CleanFlagFile()
        {
            try
            {
                if (File.Exists(_lastClosedProjectLoadedFlagFileName))
                {
                    File.Delete(_lastClosedProjectLoadedFlagFileName);
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error("Clean last loaded flag file failed.", ex);
            }
        }
    }
}

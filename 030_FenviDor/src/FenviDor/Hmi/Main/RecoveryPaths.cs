/*
 * Builds paths for projects auto-recovered under the config directory and backups under the
 * documents directory, and timestamped names that mark a file as an original or recovered copy.
 */
using System;
using System.IO;
using FenviDor;

namespace FenviDor.Hmi.Main
{
    /// <summary>
    /// Locations and names used for automatically recovered and backed-up projects.
    /// </summary>
    internal static class RecoveryPaths
    {
        private static readonly string ProjectExtension = ".har";
        private static readonly string ProjectFolderName = "Project";
        private static readonly string AutoRecoverFolderName = "AutoRecover";
        private static readonly string BackupFolderName = "Backup Projects";

        /// <summary>
        /// Both directories are computed once, when the class is first used, so later changes to
        /// the PathManager values are not picked up.
        /// </summary>
        public static readonly string AutoRecoverDirectory = Path.Combine((string)PathManager.ConfigDirectory, AutoRecoverFolderName);
        public static readonly string BackupDirectory = Path.Combine((string)PathManager.DocumentDirectory, BackupFolderName);

        public static string GetAutoRecoverPath(string name)
        {
            return Path.Combine(AutoRecoverDirectory, name);
        }

        public static string GetAutoRecoverProjectDirectory(string name)
        {
            return Path.Combine(AutoRecoverDirectory, name, ProjectFolderName);
        }

        public static string GetAutoRecoverProjectFilePath(string name)
        {
            // For name "Demo" this gives AutoRecover/Demo/Demo.har, beside the Project folder
            // rather than inside it.
            return Path.Combine(AutoRecoverDirectory, name, name + ProjectExtension);
        }

        public static string GetOriginalFileName(string fileName)
        {
            // Uses local time to the second, so two calls within one second give the same name.
            return DateTime.Now.ToString("'Original-'yyyy-MM-dd-HH-mm-ss-") + fileName;
        }

        public static string GetRecoveredFileName(string fileName)
        {
            return DateTime.Now.ToString("'Recovered-'yyyy-MM-dd-HH-mm-ss-") + fileName;
        }
    }
}

/*
 * Builds the file-system paths used by auto-recovery and project backups. The static constructor
 * fixes two roots once: the auto-recover folder under the config directory and the backup folder
 * under the documents directory. Helper methods nest a caller-given name under the auto-recover
 * root, and the name builders add a timestamp prefix.
 */
using System;
using System.IO;

namespace ProjectPaths
{
    internal static class RecoveryPaths
    {
        private static readonly object BackUpPathExtension;
        private static readonly object ProjectPath;
        private static readonly object AutoRecoverPath;
        private static readonly object BackUpPath;
        public static readonly object AutoRecoverDirectory;
        public static readonly object BackupDirectory;

        static RecoveryPaths()
        {
            // These segments are stored as object and cast back to string wherever they are
            // combined.
            BackUpPathExtension = ".har";
            ProjectPath = "Project";
            AutoRecoverPath = "AutoRecover";
            BackUpPath = "Backup Projects";

            AutoRecoverDirectory = Path.Combine((string) FenviDor.PathManager.ConfigDirectory,
                (string) AutoRecoverPath);
            BackupDirectory = Path.Combine((string) FenviDor.PathManager.DocumentDirectory,
                (string) BackUpPath);
        }

        public static string GetAutoRecoverPath(object path)
        {
            return Path.Combine((string) AutoRecoverDirectory, (string) path);
        }

        public static string GetProjectRecoveryPath(object path)
        {
            // For the name "Demo", this gives AutoRecoverDirectory\Demo\Project.
            return Path.Combine((string) AutoRecoverDirectory, (string) path, (string) ProjectPath);
        }

        public static string GetRecoveryFilePath(object path)
        {
            // For the name "Demo", this gives AutoRecoverDirectory\Demo\Demo.har, reusing the name
            // for both the folder and the file.
            return Path.Combine((string) AutoRecoverDirectory, (string) path,
                string.Concat((string) path, (string) BackUpPathExtension));
        }

        public static string CreateOriginalBackupName(object name)
        {
            // The quoted text is a literal prefix, and the time uses a 24-hour clock to the
            // second. Two calls with the same name within one second return the same string.
            return string.Concat(DateTime.Now.ToString("'Original-'yyyy-MM-dd-HH-mm-ss-"), (string) name);
        }

        public static string CreateRecoveredBackupName(object name)
        {
            return string.Concat(DateTime.Now.ToString("'Recovered-'yyyy-MM-dd-HH-mm-ss-"), (string) name);
        }
    }
}

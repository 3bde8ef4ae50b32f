/*
 * Builds the file-system paths used by auto-recover and project backup. The static constructor
 * fixes the folder and extension names, then derives two roots once: one under
 * PathManager.ConfigDirectory and one under PathManager.DocumentDirectory. The Get methods take a
 * project name, cast to String, and either combine it under the auto-recover root or prefix it
 * with a timestamp to the second.
 */
using System;
using System.IO;
using FenviDor;

namespace AutoRecoverPaths
{
	internal static class BackupPaths
	{
		//备份文件扩展名
		private static readonly String ExtensionName;
		private static readonly String ProjectDirectoryName;
		//自动保存目录
		private static readonly String AutoRecoverDirectoryName;
		//备份工程存放目录
		private static readonly String BackupDirectoryName;

		public static readonly Object ConfigAutoRecoverRoot;
		public static readonly Object DocumentBackupRoot;

		static BackupPaths()
		{
			ExtensionName = ".har";
			ProjectDirectoryName = "Project";
			AutoRecoverDirectoryName = "AutoRecover";
			BackupDirectoryName = "Backup Projects";
			// Both roots are computed once at type initialization, so later changes to the
			// PathManager directories are not seen here.
			ConfigAutoRecoverRoot = Path.Combine((String) PathManager.ConfigDirectory, AutoRecoverDirectoryName);
			DocumentBackupRoot = Path.Combine((String) PathManager.DocumentDirectory, BackupDirectoryName);
		}

		public static String GetAutoRecoverPath(Object a)
		{
			return Path.Combine((String) ConfigAutoRecoverRoot, (String) a);
		}

		public static String GetProjectPath(Object a)
		{
			return Path.Combine((String) ConfigAutoRecoverRoot, (String) a, ProjectDirectoryName);
		}

		public static String GetBackupFilePath(Object a)
		{
			// Example: "Demo" gives <auto-recover root>\Demo\Demo.har.
			return Path.Combine((String) ConfigAutoRecoverRoot, (String) a, String.Concat((String) a, ExtensionName));
		}

		public static String GetOriginalFileName(Object a)
		{
			// Resolution is one second, so two calls with the same name within a second return
			// identical names.
			return String.Concat(DateTime.Now.ToString("'Original-'yyyy-MM-dd-HH-mm-ss-"), (String) a);
		}

		public static String GetRecoveredFileName(Object a)
		{
			return String.Concat(DateTime.Now.ToString("'Recovered-'yyyy-MM-dd-HH-mm-ss-"), (String) a);
		}
	}
}

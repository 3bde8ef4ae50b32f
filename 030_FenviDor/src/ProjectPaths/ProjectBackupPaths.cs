/*
 * Builds file-system locations for a project's auto-recover and backup copies, plus timestamped
 * backup names. The static constructor fixes the folder names and resolves two roots once:
 * auto-recover under the config directory and backups under the document directory. The public
 * methods join a caller-supplied name onto the auto-recover root or put a local-time prefix in
 * front of it. Values are held as object and cast to string inside the small helpers.
 */
namespace ProjectPaths
{
	internal static class ProjectBackupPaths
	{
		private static readonly object ArchiveExtension;
		private static readonly object ProjectFolderName;
		private static readonly object AutoRecoverFolderName;
		private static readonly object BackupFolderName;
		public static readonly object AutoRecoverRoot;
		public static readonly object BackupRoot;
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static ProjectBackupPaths()
		{
			ArchiveExtension = ".har";
			ProjectFolderName = "Project";
			AutoRecoverFolderName = "AutoRecover";
			BackupFolderName = "Backup Projects";
			// The name fields must be assigned before this line, because Path.Combine throws
			// ArgumentNullException on a null part.
			AutoRecoverRoot = CombinePaths(ToPathString(GetConfigDirectory()), AutoRecoverFolderName);
			BackupRoot = CombinePaths(ToPathString(GetDocumentDirectory()), BackupFolderName);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string GetAutoRecoverPath(object a)
		{
			return (string)CombinePaths(AutoRecoverRoot, a);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string GetProjectAutoRecoverPath(object a)
		{
			// For name "Song" this yields AutoRecoverRoot/Song/Project.
			return (string)CombinePathsThree(AutoRecoverRoot, a, ProjectFolderName);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string GetAutoRecoverFilePath(object a)
		{
			// For name "Song" this yields AutoRecoverRoot/Song/Song.har, so the archive file sits
			// in a folder named after itself.
			return (string)CombinePathsThree(AutoRecoverRoot, a, ConcatStrings(a, ArchiveExtension));
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string BuildOriginalBackupName(object a)
		{
			// The quoted part is copied literally, and HH gives a 24-hour clock in local time. Two
			// calls in the same second with the same name produce the same result.
			return (string)ConcatStrings(GetCurrentTime().ToString("'Original-'yyyy-MM-dd-HH-mm-ss-"), a);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string BuildRecoveredBackupName(object a)
		{
			// Differs from BuildOriginalBackupName only in the literal "Recovered-" prefix.
			return (string)ConcatStrings(GetCurrentTime().ToString("'Recovered-'yyyy-MM-dd-HH-mm-ss-"), a);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetConfigDirectory()
		{
			return FenviDor.PathManager.ConfigDirectory;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ToPathString(object a)
		{
			// Throws InvalidCastException unless the value is a Torvoto.PathName, or null.
			return (string)(Torvoto.PathName)a;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object CombinePaths(object a, object o)
		{
			// If o is an absolute path, Path.Combine returns o and drops a.
			return System.IO.Path.Combine((string)a, (string)o);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetDocumentDirectory()
		{
			return FenviDor.PathManager.DocumentDirectory;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object CombinePathsThree(object a, object o, object p)
		{
			return System.IO.Path.Combine((string)a, (string)o, (string)p);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ConcatStrings(object a, object o)
		{
			// string.Concat treats a null argument as empty, so a null name gives only the other
			// part.
			return string.Concat((string)a, (string)o);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static System.DateTime GetCurrentTime()
		{
			return System.DateTime.Now;
		}
	}
}

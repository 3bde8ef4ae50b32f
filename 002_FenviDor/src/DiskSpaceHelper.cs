using System.IO;

namespace FenviDor
{
    /// <summary>
    /// Checks, before a project is saved, built or created, that the drive of a path has room left.
    /// </summary>
    public static class DiskSpaceHelper
    {
        /// <summary>The free space a drive must keep: 100 MB.</summary>
        public const long MinimumFreeSpace = 100L * 1024 * 1024;

        /// <summary>
        /// True when the drive that holds <paramref name="path"/> (a folder or a file, existing or not) has at least
        /// <see cref="MinimumFreeSpace"/> free.
        /// </summary>
        public static bool CheckDiskSpace(string path)
        {
            var root = Path.GetPathRoot(Path.GetFullPath(path));
            return new DriveInfo(root).AvailableFreeSpace >= MinimumFreeSpace;
        }
    }
}

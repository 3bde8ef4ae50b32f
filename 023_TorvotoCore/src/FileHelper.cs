using System.IO;

namespace Torvoto
{
    /// <summary>
    /// File and folder helpers used when the designer writes its files: a file's folder made ready, a written
    /// temporary file put in place of the old one, a folder emptied or created, a folder tree copied.
    /// </summary>
    public static class FileHelper
    {
        /// <summary>Creates the folder that will hold <paramref name="fileName"/> when it is missing.</summary>
        public static void EnsureDir(string fileName)
        {
            var directory = Path.GetDirectoryName(Path.GetFullPath(fileName));
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }

        /// <summary>Moves <paramref name="sourceFileName"/> over <paramref name="destFileName"/>, replacing it.</summary>
        public static void SafeMoveFile(string sourceFileName, string destFileName)
        {
            if (File.Exists(destFileName))
            {
                File.Replace(sourceFileName, destFileName, null);
            }
            else
            {
                EnsureDir(destFileName);
                File.Move(sourceFileName, destFileName);
            }
        }

        /// <summary>Leaves <paramref name="directory"/> as an existing, empty folder.</summary>
        public static void ClearOrCreateDirectory(string directory)
        {
            if (Directory.Exists(directory))
            {
                Directory.Delete(directory, true);
            }
            Directory.CreateDirectory(directory);
        }

        /// <summary>Copies the files and sub-folders of <paramref name="sourceDir"/> into <paramref name="destDir"/>, overwriting.</summary>
        public static void CopyDirectory(string sourceDir, string destDir)
        {
            Directory.CreateDirectory(destDir);
            foreach (var file in Directory.GetFiles(sourceDir))
            {
                File.Copy(file, Path.Combine(destDir, Path.GetFileName(file)), true);
            }
            foreach (var subDir in Directory.GetDirectories(sourceDir))
            {
                CopyDirectory(subDir, Path.Combine(destDir, Path.GetFileName(subDir)));
            }
        }
    }
}

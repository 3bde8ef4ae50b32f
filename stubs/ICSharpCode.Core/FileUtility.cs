// Stand-in for the IDE host's ICSharpCode.Core.FileUtility: checks and copies of paths.
using System;
using System.IO;
using System.Linq;

namespace ICSharpCode.Core
{
    public static class FileUtility
    {
        const int MaxPathLength = 260;

        /// <summary>Trims the path, makes its slashes the system's, drops "." parts and folds "..".</summary>
        public static string NormalizePath(string path)
        {
            if (string.IsNullOrEmpty(path)) return path;
            path = path.Trim().Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
            bool rooted = path.StartsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal);
            var parts = path.Split(Path.DirectorySeparatorChar);
            var kept = new System.Collections.Generic.List<string>();
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i];
                if (part == "." || (part.Length == 0 && i > 0)) continue;
                if (part == ".." && kept.Count > 0 && kept[kept.Count - 1] != ".." && kept[kept.Count - 1].Length > 0
                    && !kept[kept.Count - 1].EndsWith(":", StringComparison.Ordinal))
                    kept.RemoveAt(kept.Count - 1);
                else
                    kept.Add(part);
            }
            string result = string.Join(Path.DirectorySeparatorChar.ToString(), kept);
            if (result.Length == 0) return rooted ? Path.DirectorySeparatorChar.ToString() : ".";
            return result;
        }

        /// <summary>True when the text can name a file or folder path (no bad characters, not too long).</summary>
        public static bool IsValidPath(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || fileName.Length >= MaxPathLength)
                return false;
            if (fileName.IndexOfAny(Path.GetInvalidPathChars()) >= 0 || fileName.IndexOfAny(new[] { '<', '>', '"', '|', '?', '*' }) >= 0)
                return false;
            for (int i = 0; i < fileName.Length; i++)
                if (fileName[i] == ':' && i != 1)
                    return false;
            return true;
        }

        /// <summary>True when the text can be one name inside a folder (no slashes, no reserved device name).</summary>
        public static bool IsValidDirectoryEntryName(string name)
        {
            if (!IsValidPath(name) || name.IndexOfAny(new[] { '\\', '/', ':' }) >= 0 || name.Trim() != name || name == "." || name == "..")
                return false;
            string stem = name.Split('.')[0].ToUpperInvariant();
            string[] reserved = { "CON", "PRN", "AUX", "NUL", "COM1", "COM2", "COM3", "COM4", "COM5", "COM6", "COM7", "COM8", "COM9",
                                  "LPT1", "LPT2", "LPT3", "LPT4", "LPT5", "LPT6", "LPT7", "LPT8", "LPT9" };
            return !reserved.Contains(stem);
        }

        /// <summary>The path of the target seen from the base folder.</summary>
        public static string GetRelativePath(string baseDirectoryPath, string absPath)
        {
            if (string.IsNullOrEmpty(baseDirectoryPath)) return absPath;
            var baseParts = NormalizePath(baseDirectoryPath).Split(Path.DirectorySeparatorChar);
            var pathParts = NormalizePath(absPath).Split(Path.DirectorySeparatorChar);
            int common = 0;
            while (common < baseParts.Length && common < pathParts.Length
                   && string.Equals(baseParts[common], pathParts[common], StringComparison.OrdinalIgnoreCase))
                common++;
            if (common == 0) return absPath;
            var parts = Enumerable.Repeat("..", baseParts.Length - common).Concat(pathParts.Skip(common));
            string result = string.Join(Path.DirectorySeparatorChar.ToString(), parts);
            return result.Length == 0 ? "." : result;
        }

        /// <summary>Copies a folder with everything in it.</summary>
        public static void DeepCopy(string sourceDirectory, string destinationDirectory, bool overwrite)
        {
            Directory.CreateDirectory(destinationDirectory);
            foreach (string file in Directory.GetFiles(sourceDirectory))
                File.Copy(file, Path.Combine(destinationDirectory, Path.GetFileName(file)), overwrite);
            foreach (string dir in Directory.GetDirectories(sourceDirectory))
                DeepCopy(dir, Path.Combine(destinationDirectory, Path.GetFileName(dir)), overwrite);
        }
    }
}

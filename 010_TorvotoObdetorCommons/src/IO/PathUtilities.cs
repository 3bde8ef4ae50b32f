/*
 * Builds a relative path from a directory to a target. Both are split on
 * Path.DirectorySeparatorChar and their leading segments are matched case-insensitively. The
 * result is one ".." for each unmatched directory segment, followed by the unmatched target
 * segments. The target comes back unchanged when both paths are rooted with different roots, or
 * when their first segments differ.
 */
using System;
using System.Collections.Specialized;
using System.IO;

namespace Torvoto.Obdetor.Commons.IO
{
    public class PathUtilities
    {
        /// <summary>
        /// 本地路径通配符（已去除驱动器号）
        /// </summary>
        public const string LocalPathWithoutDriveLetterRegex = @"^[\\/]?(?:((([^\\/:*?""<>|\r\n]*[^\\/:*?""<>|\s])|\.)[\\/]?))*$";

        public static string MakeRelativePath(string fromDirectory, string toPath)
        {
            // handle the case where we don't share the path root
            if (Path.IsPathRooted(fromDirectory) && Path.IsPathRooted(toPath) &&
                String.Compare(Path.GetPathRoot(fromDirectory), Path.GetPathRoot(toPath), true) != 0)
            {
                return toPath;
            }

            var relativePath = new StringCollection();
            // Only the platform separator splits, so a '/' inside a path on Windows stays part of
            // its segment.
            var fromDirectories = fromDirectory.Split(Path.DirectorySeparatorChar);
            var toDirectories = toPath.Split(Path.DirectorySeparatorChar);

            var length = Math.Min(fromDirectories.Length, toDirectories.Length);
            var lastCommonRoot = -1;

            // find common root
            for (var x = 0 ; x < length ; ++x)
            {
                if (String.Compare(fromDirectories[x], toDirectories[x], true) != 0)
                {
                    break;
                }
                lastCommonRoot = x;
            }

            if (lastCommonRoot == -1)
            {
                return toPath;
            }

            // add relative folders in from path
            for (var x = lastCommonRoot + 1; x < fromDirectories.Length; ++x)
            {
                // Empty segments, such as the one after the trailing separator in C:\a\b\, add no
                // "..".
                if (fromDirectories[x].Length > 0)
                {
                    relativePath.Add("..");
                }
            }

            // add to folders to path
            for (var x = lastCommonRoot + 1; x < toDirectories.Length; ++x)
            {
                relativePath.Add(toDirectories[x]);
            }

            // create relative path
            var relativeParts = new string[relativePath.Count];
            relativePath.CopyTo(relativeParts, 0);

            return string.Join(Path.DirectorySeparatorChar.ToString(), relativeParts);
        }
    }
}

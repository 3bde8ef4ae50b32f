/*
 * Fixed names and folders for graph files: the .fsvg extension, its search pattern, the
 * project-relative library folder and three absolute folders. The static readonly values are
 * computed once, when the class is first used.
 */
using System;
using System.IO;

namespace FenviDor.HMI
{
    public static class GraphLibraryPaths
    {
        public const string GraphFileExtension = ".fsvg";

        public const string GraphFileSearchExtension = "*.fsvg";

        public const string RelativeGraphLibDir = @"HMI\Lib\Graphics";

        /// <summary>
        /// The path is not normalized. With base directory C:\App\bin\ it becomes
        /// C:\App\bin\..\Lib\Graphics.
        /// </summary>
        public static readonly string SystemGraphLibDir =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\Lib\Graphics");

        public static readonly string FavoritesGraphLibDir = Path.Combine((string)PathManager.DocumentDirectory, "Graphics");

        public static readonly string CustomGraphDir = Path.Combine(ICSharpCode.Core.PropertyService.ConfigDirectory, "Graphics");
    }
}

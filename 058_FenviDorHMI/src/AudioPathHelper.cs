/*
 * Builds paths for the project's audio library folder, HMI\Lib\Audio under the project directory,
 * and for the Lib\Sound folder one level above the application's base directory. Library paths
 * keep only the file name, so any input path maps into the library folder.
 */
using System;
using System.IO;

using FenviDor.Project;

namespace FenviDor.HMI
{
    internal class AudioPathHelper
    {
        public static string GetAudioFilePath(string fileName)
        {
            // Only the file name survives: a source path ending in \music\bell.wav becomes
            // <project>\HMI\Lib\Audio\bell.wav.
            return Path.Combine(FsProjectService.CurrentProject.ProjectDirectory, @"HMI\Lib\Audio\", Path.GetFileName(fileName));
        } 

        public static string GetAudioFileName(string filePath)
        {
            return Path.GetFileName(filePath);
        }

        public static string GetAudioDictionary()
        {
            return FsProjectService.CurrentProject.ProjectDirectory + @"\HMI\Lib\Audio";
        }

        public static string GetAudioConfigFileName()
        {
            // Returns the first .cfg file in the order GetFiles yields them, or null when there is
            // none; the library folder has to exist.
            var cfgFiles = Directory.GetFiles(GetAudioDictionary(), "*.cfg");
            if (cfgFiles.Length > 0)
            {
                return cfgFiles[0];
            }

            return null;
 }

        public static string GetProjectAudioFilePath()
        {
            // With a base directory of X:\Tool\bin\, trimming gives X:\Tool\bin, cutting at the
            // last backslash gives X:\Tool, and the result is X:\Tool\Lib\Sound.
            string pathStr = AppDomain.CurrentDomain.BaseDirectory;
            pathStr = pathStr.TrimEnd('\\');
            pathStr = pathStr.Substring(0, pathStr.LastIndexOf('\\'));
            pathStr += @"\Lib\Sound";
            return pathStr;
        }

        public static string TransToLibFilePath(string orginFilePath)
        {
            // Maps a file from anywhere onto the same name inside the library folder; OnActivate
            // uses it to normalize stored entries.
            return GetAudioFilePath(Path.GetFileName(orginFilePath));
        }

    }
}

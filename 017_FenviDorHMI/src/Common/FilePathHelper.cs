/*
 * Reads the current project's directory and name from HmiServices and builds a default export file
 * name from the project name, mosaicPath, today's yyMMdd date and a two-digit sequence number
 * taken from files already in the project directory.
 */
using System;
using System.IO;
using System.Linq;
using FenviDor.Hmi.Services;

namespace FenviDor.Hmi.Common
{
    public class FilePathHelper
    {
        public static string GetProjectDirectory()
        {
            return (string)HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory;
        }

        public static string GetProjectInfoName()
        {
            return HmiServices.ProjectService.CurrentProject.ProjectInformation.Name;
        }


        public static string GetDefaultExportPath(string mosaicPath, string fileExtension)
        {
            var fileName = GetProjectInfoName() + mosaicPath + DateTime.Now.ToString("yyMMdd");
            var directoryInfo = new DirectoryInfo(GetProjectDirectory());
            var fileInfos = directoryInfo.GetFiles("*" + fileExtension, SearchOption.TopDirectoryOnly)
                .Select(t => t.Name)
                .Where(t => t.StartsWith(fileName))
                .Select(t => t.Substring(fileName.Length, 2))
                .Where(t => int.TryParse(t, out int temp));
            var fileInfoMax = fileInfos.Max();
            // The sequence is one past the highest two-digit suffix after the prefix, e.g. 07
            // becomes 08 and 12 becomes 13. With no match, Max yields null and 00 is used, and
            // after 99 it wraps to 00. The result has neither directory nor extension.
            fileInfoMax = string.IsNullOrEmpty(fileInfoMax)
                ? "00"
                : int.Parse(fileInfoMax) < 9
                    ? "0" + (int.Parse(fileInfoMax) + 1)
                    : (int.Parse(fileInfoMax) + 1) < 100
                        ? (int.Parse(fileInfoMax) + 1).ToString()
                        : "00";
            fileName += fileInfoMax;
            return fileName;
        }
    }
}

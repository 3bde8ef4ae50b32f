/*
 * Static helpers for file export and import that read the current project's folder and name from
 * HmiServices, build a dated export file name ending in a two-digit sequence number, and create
 * preset save and open dialogs.
 */
using System.IO;
using System.Linq;
using System.Windows;
using Microsoft.Win32;
using FenviDor.Hmi.Services;

namespace FenviDor.HMI
{
    public class FileRecord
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
            int temp;
            var fileName = GetProjectInfoName() + mosaicPath+ System.DateTime.Now.ToString("yyMMdd");
            var di = new DirectoryInfo(GetProjectDirectory());
            // Scans top-level project files with the given extension, keeps names starting with
            // the prefix, takes the two characters after it where they parse as an integer, and
            // picks the largest. With no match, Max yields null.
            string today = di.GetFiles("*"+fileExtension, SearchOption.TopDirectoryOnly).Select(t => t.Name).Where(t => t.StartsWith(fileName)).Select(t => t.Substring(fileName.Length, 2)).Where(t => int.TryParse(t, out temp)).Max();
            // The suffix is that value plus one, zero-padded: none gives 00, 03 gives 04, 09 gives
            // 10, and 99 wraps to 00.
            today = string.IsNullOrEmpty(today) ? "00" : (int.Parse(today) < 9 ? "0" + (int.Parse(today) + 1) : int.Parse(today) + 1 < 100 ? (int.Parse(today) + 1) + "" : "00");
            fileName += today;
            return fileName;
        }

        public static SaveFileDialog SaveFileDialog(string fileName, string defaultExt, string filter, bool overwritePrompt = true)
        {
            return new SaveFileDialog { FileName = fileName, DefaultExt = defaultExt, AddExtension = true, Filter = filter, OverwritePrompt = overwritePrompt, CheckPathExists = true };
        }

        public static OpenFileDialog OpenFileDialog(string defaultExt,  string filter)
        {
            return new OpenFileDialog { DefaultExt = defaultExt, AddExtension = true, Filter = filter, CheckPathExists = true };
        }
    }

}

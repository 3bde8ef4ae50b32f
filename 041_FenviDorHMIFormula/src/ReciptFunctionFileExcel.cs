/*
 * Builds default file names and preconfigured WPF save and open dialogs for recipe export and
 * import. GetDefaultExportPath reads the current project's name and directory through HmiServices
 * and scans that directory for earlier exports to pick the next two-digit sequence number. The
 * dialog factories only configure the dialogs, so the caller must show them and read the chosen
 * path.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using FenviDor.Hmi.Services;

namespace FenviDor.HMI.Formula
{
    public class ReciptFunctionFileExcel
    {
        /// <summary>
        /// 获取项目目录
        /// </summary>
        /// <returns></returns>
        public static string GetProjectDirectory()
        {
            return (string)HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory;
        }

        /// <summary>
        /// 获取项目名称
        /// </summary>
        /// <returns></returns>
        public static string GetProjectInfoName()
        {
            return HmiServices.ProjectService.CurrentProject.ProjectInformation.Name;
        }

        /// <summary>
        /// 获取默认导出路径
        /// </summary>
        /// <param name="mosaicPath">拼接路径</param>
        /// <param name="fileExtension">文件扩展名</param>
        /// <returns></returns>
        public static string GetDefaultExportPath(string mosaicPath, string fileExtension)
        {
            // The base name is project name + mosaicPath + today's date as yyMMdd, and the
            // sequence number is appended after it.
            var fileName = GetProjectInfoName() + mosaicPath + DateTime.Now.ToString("yyMMdd");
            var dirInfo = new DirectoryInfo(GetProjectDirectory());
            // Lists only the project directory's top level, keeps names that start with the base
            // name, and takes the two characters that follow it. Max on strings is ordinal, which
            // orders zero-padded two-digit numbers correctly; with no match it yields null.
            var max = dirInfo.GetFiles("*" + fileExtension, SearchOption.TopDirectoryOnly)
                     .Select(t => t.Name)
                     .Where(t => t.StartsWith(fileName))
                     .Select(t => t.Substring(fileName.Length, 2))
                     .Where(t => int.TryParse(t, out var temp)).Max();
            // Example: existing "…05" and "…08" give max "08", so the result ends in "09"; "09"
            // gives "10", no match gives "00", and "99" wraps back to "00".
            max = string.IsNullOrEmpty(max)
                ? "00"
                : (int.Parse(max) < 9
                    ? "0" + (int.Parse(max) + 1)
                    : (int.Parse(max) + 1 < 100
                        ? (int.Parse(max) + 1).ToString()
                        : "00"));
            // The result has no directory and no extension; the dialog's DefaultExt with
            // AddExtension supplies the extension.
            fileName = fileName + max;
            return fileName;
        }

        public static SaveFileDialog SaveFileDialog(string fileName,
            string defaultExt, string filter, bool overwritePrompt = true)
        {
            // OverwritePrompt asks before replacing an existing file, and CheckPathExists rejects
            // folders that do not exist.
            return new SaveFileDialog
            {
                FileName = fileName,
                DefaultExt = defaultExt,
                AddExtension = true,
                Filter = filter,
                OverwritePrompt = overwritePrompt,
                CheckPathExists = true
            };
        }

        public static OpenFileDialog OpenFileDialog(string defaultExt, string filter)
        {
            // No FileName is preset here, unlike the save dialog.
            return new OpenFileDialog
            {
                DefaultExt = defaultExt,
                AddExtension = true,
                Filter = filter,
                CheckPathExists = true
            };
        }
    }
}

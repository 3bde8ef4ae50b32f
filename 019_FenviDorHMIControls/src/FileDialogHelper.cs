/*
 * Factory helpers that build a preconfigured save or open dialog without showing it; the caller
 * still calls ShowDialog and reads the result. Both dialogs append the default extension and
 * require the folder path to exist.
 */
using Microsoft.Win32;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// 文件对话框帮助类。
    /// </summary>
    public class FileDialogHelper
    {
        /// <summary>
        /// 建立保存 <see cref="T:SaveFileDialog"/>。
        /// </summary>
        public static SaveFileDialog SaveFileDialog(string fileName,
                                                           string defaultExt,
                                                           string filter,
                                                           bool overwritePrompt = true)
        {
            // Overwrite confirmation is on unless the caller passes false. The file name pre-fills
            // the dialog's name box.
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

        /// <summary>
        /// 建立打开 <see cref="T:OpenFileDialog"/>。
        /// </summary> 
        public static OpenFileDialog OpenFileDialog(string defaultExt,
                                                           string filter)
        {
            // No initial file name is set, and multiple selection is left at the dialog's default.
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

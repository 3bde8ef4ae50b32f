/*
 * Factory methods that build preset save and open file dialogs with extension, filter and path
 * checks set, leaving the caller to show them and read the chosen path.
 */
using Microsoft.Win32;

namespace FenviDor.Hmi.Common
{
    public class FileBrowseHelper
    {
        /// <summary>
        /// AddExtension appends DefaultExt when a typed name has no extension.
        /// </summary>
        public static SaveFileDialog SaveFileDialog(string fileName, string defaultExt, string filter, bool overwritePrompt = true)
        {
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


        public static OpenFileDialog OpenFileDialog(string defaultExt,string filter)
        {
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

/*
 * Lets the user pick an alarm-and-event import file through a file dialog whose filter depends on
 * FileType, and stores the chosen path. Ok is enabled only while that path names an existing file,
 * and it closes the screen with a true result.
 */
using Microsoft.Win32;
using System.IO;
using System.Windows;
using System.Windows.Interop;
using Caliburn.Micro;
using FenviDor.HMI.ImportExport.Models;
using FenviDor.HMI.Controls;

namespace FenviDor.HMI.ImportExportNew
{
    public class AlarmAndEventImportViewModel : Screen
    {
        /// <summary>
        /// Null until a file is chosen, so CanOk starts out false.
        /// </summary>
        private string _filePath;
        public FileType FileType { get; set; }

        public string FilePath
        {
            get
            {
                return _filePath;
            }
            set
            {
                if (_filePath == value)
                {
                    return;
                }
                _filePath = value;
                NotifyOfPropertyChange(() => FilePath);
                // CanOk is computed from the path, so Caliburn must re-query the Ok guard whenever
                // the path changes.
                NotifyOfPropertyChange(() => CanOk);
            }
        }

        public void FileBrowse()
        {
            switch (FileType)
            {
                case FileType.Cfg:
                    var dlgCfg = FileDialogHelper.OpenFileDialog("*.cfg", "cfg files|*.cfg");
                    // The path is set only if the dialog was confirmed and the file exists;
                    // cancelling keeps the previous path.
                    if (dlgCfg.ShowDialog() == true && (!string.IsNullOrEmpty(dlgCfg.FileName) && File.Exists(dlgCfg.FileName)))
                    {
                        FilePath = dlgCfg.FileName;
                    }
                    break;
                case FileType.Excel:
                    // The Excel type browses workbooks (the filter names them csv files).
                    var dlgExcel = FileDialogHelper.OpenFileDialog("*.xls", "csv files|*.xls;*.xlsx");
                    if (dlgExcel.ShowDialog() == true && (!string.IsNullOrEmpty(dlgExcel.FileName) && File.Exists(dlgExcel.FileName)))
                    {
                        FilePath = dlgExcel.FileName;
                    }
                    break;
                default:
                    // Any other file type opens no dialog.
                    return;
            }
        }

        public bool CanOk
        {
            get
            {
                return File.Exists(FilePath);
            }
        }

        public void Ok()
        {
            // Closes the screen with a true result, which the caller reads as confirmation.
            TryClose(true);
        }

        public override object GetView(object context = null)
        {
            return new AlarmAndEventImportView();
        }
    }
}

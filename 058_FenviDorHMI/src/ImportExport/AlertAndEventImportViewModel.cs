/*
 * Backs a dialog page that collects a configuration file path and, optionally, an Excel file path
 * before an import is confirmed. The two browse actions open file pickers and store a chosen path
 * only when the picker was confirmed and the file exists. Each property setter raises change
 * notification for itself and for CanOk, so Caliburn.Micro re-checks the guard that enables Ok. Ok
 * closes the screen with a true result, and GetView supplies the matching page.
 */
namespace FenviDor.HMI.ImportExport
{
    using System.IO;

    using Caliburn.Micro;

    using FenviDor.HMI.Controls;
    using Microsoft.Win32;

    public class AlertAndEventImportViewModel : Screen
    {
        private string _cfgFileName;
        private string _excelFilePath;
        /// <summary>
        /// Backs IsImportExcel and starts false, so no Excel file is required until the flag is
        /// set.
        /// </summary>
        private bool _isExportExcel;

        public string CfgFilePath
        {
            get { return _cfgFileName; }
            set
            {
                _cfgFileName = value;
                NotifyOfPropertyChange(() => CfgFilePath);
                NotifyOfPropertyChange(() => CanOk);
            }
        }

        public string ExcelFilePath
        {
            get { return _excelFilePath; }
            set
            {
                _excelFilePath = value;
                NotifyOfPropertyChange(() => ExcelFilePath);
                NotifyOfPropertyChange(() => CanOk);
            }
        }

        public bool IsImportExcel
        {
            get { return _isExportExcel; }
            set
            {
                _isExportExcel = value;
                NotifyOfPropertyChange(() => IsImportExcel);
                NotifyOfPropertyChange(() => CanOk);
            }
        }

        public void CfgBrowse()
        {
            var openFileDialog = FileDialogHelper.OpenFileDialog("*.cfg", "cfg files|*.cfg");
            var result = openFileDialog.ShowDialog();
            // A cancelled picker, an empty name or a file that no longer exists leaves the current
            // path unchanged.
            if(!result.GetValueOrDefault()
                || string.IsNullOrEmpty(openFileDialog.FileName)
                || !File.Exists(openFileDialog.FileName))
            {
                return;
            }

            CfgFilePath = openFileDialog.FileName;
        }

        public void ExcelBrowse()
        {
            var openFileDialog = FileDialogHelper.OpenFileDialog("*.xls", "csv files|*.xls;*.xlsx");
            var result = openFileDialog.ShowDialog();
            if (!result.GetValueOrDefault()
                || string.IsNullOrEmpty(openFileDialog.FileName)
                || !File.Exists(openFileDialog.FileName))
            {
                return;
            }

            ExcelFilePath = openFileDialog.FileName;
        }

        public bool CanOk
        {
            get
            {
                // File.Exists returns false for a null or empty path, so Ok stays disabled until a
                // cfg file has been chosen.
                if(!File.Exists(CfgFilePath))
                {
                    return false;
                }

                if(IsImportExcel 
                    && !File.Exists(ExcelFilePath))
                {
                    return false;
                }

                return true;
            }
        }

        public void Ok()
        {
            TryClose(true);
        }

        public override object GetView(object context = null)
        {
            return new AlertAndEventImportView();
        }
    }
}

/*
 * Dialog that picks a root folder for a global backup. It shows that folder with "Backups2"
 * appended and reports through WindowResult whether the user confirmed. The caller reads
 * BackupPathStr and WindowResult after the window closes.
 */
using System.Windows;
using System.Windows.Forms;
using FenviDor.Services.Fs;

namespace FenviDor.Project
{
    public partial class GlobalBackupView
    {
        public GlobalBackupView(string backup)
        {
            InitializeComponent();
            BackupPathStr = backup;
            // The text box shows the root plus "Backups2", while BackupPathStr keeps only the root
            // the caller passed in.
            tb_Path.Text = System.IO.Path.Combine(backup, @"Backups2");

            var tempName = "FS Global";
            // For one OEM name a different product name is put into the tip. The resource string
            // must have a {0} placeholder for the name.
            if (ProductInformation.OemName == "305")
                tempName = "FlexeMatic";
            tb_OemTips.Text = string.Format(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Global.Backup.Tips}"), tempName);
        }

        public string BackupPathStr { get; protected set; }

        public bool WindowResult { get; private set; }

        /// <summary>
        /// 窗口结果取消操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            WindowResult = false;
            Close();
        }

        /// <summary>
        /// 确认操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConfirmButton_OnClick(object sender, RoutedEventArgs e)
        {
            // An empty path shows a warning and keeps the dialog open, with WindowResult left
            // unchanged.
            if (string.IsNullOrEmpty(BackupPathStr))
            {
                MessageService.ShowWarning(StringParser.Parse("${res:FenviDor.HMI.Graphs.DirNotExist}"));
                return;
            }
            WindowResult = true;
            Close();
        }

        /// <summary>
        /// 窗口路径选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Selected_OnClick(object sender, RoutedEventArgs e)
        {
            var folderBrowserDialog = new FolderBrowserDialog();
            // If the folder dialog is cancelled, the previous path and text stay as they were.
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // BackupPathStr and the displayed text are updated together, so the two stay
                // consistent.
                BackupPathStr = folderBrowserDialog.SelectedPath;
                tb_Path.Text = System.IO.Path.Combine(BackupPathStr, @"Backups2");
            }
        }
    }
}

/*
 * Dialog model for naming a new string table. The view it builds reports every text edit to
 * HandleTableNameChanged, which stores the name, sets ErrorMsg and ShowError for an empty or
 * already listed name, and raises change notices. CanOK mirrors ShowError and gates OK through
 * Caliburn.Micro's Can-prefix convention. OK then rejects names holding invalid file or path
 * characters; otherwise it appends the name to TableNameList and closes the dialog with true.
 */
namespace FenviDor.HMI
{
    using ICSharpCode.Core;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Caliburn.Micro;
    using System.IO;
    
    public class StringTableCreationViewModel : Screen
    {
        // 表名称
        string TableName { get; set; }

        // 已有的表名称集合
        public ObservableCollection<string> TableNameList { get; set; }

        // 错误信息
        public string ErrorMsg { get; private set; }

        // 是否显示错误提示
        public bool ShowError { get; private set; }

        // 是否可以确定
        public bool CanOK { get { return !ShowError; } }

        public StringTableCreationViewModel()
        {
            DisplayName = StringParser.Parse("${res:StringTable.CreateTableName}");
            // Checking the empty name here opens the dialog with the error shown and OK disabled.
            HandleTableNameChanged(string.Empty);
        }

        // 确定
        public void OK()
        {
            // The invalid file-name and invalid path characters are joined into one string, so a
            // character in both sets is simply checked twice.
            string invalidPathChars = (new string(Path.GetInvalidFileNameChars())) + (new string(Path.GetInvalidPathChars()));
            for (int i = 0; i < invalidPathChars.Length; i++)
            {
                char value = invalidPathChars[i];
                // Example: "a/b" contains '/', an invalid file-name character, so the error is
                // shown and nothing is added.
                if (TableName.Contains(value.ToString()))
                {
                    ErrorMsg = StringParser.Parse("表名包含*?<>|等特殊字符！");
                    ShowError = true;
                    NotifyOfPropertyChange("ErrorMsg");
                    NotifyOfPropertyChange("ShowError");
                    return;
                }
            }

            TableNameList.Add(TableName);
            TryClose(true);
        }

        // 取消
        public void Cancel()
        {
            TryClose(false);
        }

        public override object GetView(object context = null)
        {
            // Passing HandleTableNameChanged links the view's text edits back to this instance.
            return new StringTableCreationView(HandleTableNameChanged);
        }

        // 表名称改变
        public void HandleTableNameChanged(string newTableName)
        {
            TableName = newTableName;
            if (string.IsNullOrWhiteSpace(TableName))
            {
                ErrorMsg = StringParser.Parse("${res:StringTable.TableNameCannotBeEmpty}");
                ShowError = true;
            }
            else if (TableNameList != null && TableNameList.Contains(TableName))
            {
                ErrorMsg = StringParser.Parse("${res:StringTable.TableNameExists}");
                ShowError = true;
            }
            else
            {
                ErrorMsg = string.Empty;
                ShowError = false;
            }

            NotifyOfPropertyChange("ErrorMsg");
            NotifyOfPropertyChange("ShowError");
            NotifyOfPropertyChange("CanOK");
        }
    }
}

/*
 * Opens the string table configuration dialog through the IWindowManager resolved from
 * Caliburn.Micro's IoC and copies the chosen table name and string ID out of the view model. The
 * three entry points differ only in what they pass in and return: a plain dialog result, the
 * selection or null and -1, or the selection with the supplied defaults kept on cancel.
 */
using FenviDor.Hmi.TextLibrary;
using Caliburn.Micro;

namespace FenviDor.HMI
{
    public class StringTableService : IStringTableService
    {
        /// 打开字符串表对话框
        public bool? OpenStringTableDialog()
        {
            StringTableConfigViewModel vm = new StringTableConfigViewModel(false);
            return IoC.Get<IWindowManager>().ShowDialog(vm);
        }

        /// 打开字符串表对话框
        public bool OpenStringTableDialog(out string selectedTableName, out int selectedStringTableId)
        {
            StringTableConfigViewModel vm = new StringTableConfigViewModel(true);
            // ShowDialog returns a nullable bool, and comparing it with true counts a null result
            // as a cancel.
            bool result = IoC.Get<IWindowManager>().ShowDialog(vm) == true;

            if (result)
            {
                selectedTableName = vm.SelectedTableName;
                // -1 marks a confirmed dialog in which no string entry was selected.
                selectedStringTableId = vm.SelectedStringTableInfo == null ? -1 : vm.SelectedStringTableInfo.StringID;
                return result;
            }
            else
            {
                selectedTableName = null;
                selectedStringTableId = -1;
            }
            return result;
        }

        /// 打开字符串表对话框
        public bool OpenDefaultStringTableDialog(string selectedTableNameValue, int selectedStringTableIdValue, out string selectedTableName, out int selectedStringTableId)
        {
            StringTableConfigViewModel vm = new StringTableConfigViewModel(true);

            //设置默认显示值
            vm.SelectId = selectedStringTableIdValue.ToString();
            vm.SelectedTableName = selectedTableNameValue;
            // IsOpen is true only while the dialog is shown and is reset to false after it closes.
            vm.IsOpen = true;
            bool result = IoC.Get<IWindowManager>().ShowDialog(vm) == true;

            if (result)
            {
                selectedTableName = vm.SelectedTableName;
                selectedStringTableId = vm.SelectedStringTableInfo == null ? -1 : vm.SelectedStringTableInfo.StringID;
            }
            else
            {
                // On cancel the table name and id passed in are returned.
                selectedTableName = selectedTableNameValue;
                selectedStringTableId = selectedStringTableIdValue;
            }

            vm.IsOpen = false;
            return result;
        }
    }
}

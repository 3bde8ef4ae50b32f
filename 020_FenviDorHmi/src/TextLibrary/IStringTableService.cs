namespace FenviDor.Hmi.TextLibrary {
    using FenviDor.Validation;

    /// <summary>
    /// Dialogs for picking a string table; the out values are only meaningful when the call returns
    /// true.
    /// </summary>
    [CheckTypePublic, CheckMemberPublic]
    public interface IStringTableService {
        /// <summary>
        /// 打开字符串表对话框
        /// </summary>
        bool? OpenStringTableDialog();

        /// <summary>
        /// 打开字符串表对话框
        /// </summary>
        /// <param name="selectedTableName">选中的表名</param>
        /// <param name="selectedStringTableId">选中的表ID</param>
        /// <returns>True选择，false取消</returns>
        bool OpenStringTableDialog(out string selectedTableName, out  int selectedStringTableId);

        /// <summary>
        /// 打开字符串表对话框,带输入默认值
        /// </summary>
        /// <param name="selectedTableNameValue">输入表名</param>
        /// <param name="selectedStringTableIdValue">输入id</param>
        /// <param name="selectedTableName">输出表名</param>
        /// <param name="selectedStringTableId">输出id</param>
        /// <returns>True选择，false取消</returns>
        bool OpenDefaultStringTableDialog(string selectedTableNameValue, int selectedStringTableIdValue, out  string selectedTableName, out  int selectedStringTableId);
    }
}

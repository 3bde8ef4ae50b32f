namespace FenviDor.Hmi.DeviceTag
{
    using System.Windows.Controls;
    using FenviDor.Services.Fs;

    /// <summary>
    /// 添加数据类型分组的视图模型
    /// </summary>
    public class AddDataTypeCategoryViewModel : FenviDor.View.ScreenWithModel<AddDataTypeCategoryInfo>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddDataTypeCategoryViewModel"/> class.
        /// </summary>
        public AddDataTypeCategoryViewModel()
        {
            // The title comes from the DeviceTag_DataGroup resource.
            this.DisplayName = StringParser.Parse("${res:DeviceTag_DataGroup}");
        }

        /// <summary>
        /// 确认
        /// </summary>
        public void OK()
        {
            // Closing with true tells the caller to accept the entered category. False means the
            // dialog was cancelled.
            this.TryClose(true);
        }

        /// <summary>
        /// 取消
        /// </summary>
        public void Cancel()
        {
            this.TryClose(false);
        }
    }
}

namespace FenviDor.DBModel
{
    /// <summary>
    /// Links one option of a component on a screen to a multi-language serial number.
    /// </summary>
    public class OperationComponentDataModel
    {
        /// <summary>
        /// 画面ID
        /// </summary>
        public string WindowId { get; set; }
        /// <summary>
        /// 模型ID
        /// </summary>
        public string ComponentId { get; set; }
        /// <summary>
        /// 选项ID
        /// </summary>
        public string SelectId { get; set; }
        /// <summary>
        /// 选项名称
        /// </summary>
        public string SelectName { get; set; }
        /// <summary>
        /// 多语言序号
        /// </summary>
        public int LanguageSN { get; set; }
    }
}

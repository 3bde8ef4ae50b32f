namespace FenviDor.DBModel
{
    /// <summary>
    /// 目的变量数据模型
    /// </summary>
    public class DesAddressModel
    {
        /// <summary>
        /// 画面ID
        /// </summary>
        public string WindowId { get; set; }
        /// <summary>
        /// 模件ID
        /// </summary>
        public string ComponentId { get; set; }
        /// <summary>
        /// 部件名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 目的文字库语数
        /// </summary>
        public int LangId { get; set; }
    }
}

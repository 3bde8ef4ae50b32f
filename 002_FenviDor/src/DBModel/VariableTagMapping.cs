namespace FenviDor.DBModel
{
    /// <summary>
    /// 变量标签映射关系
    /// </summary>
    public class VariableTagMapping
    {
        /// <summary>
        /// ID
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 设备Id
        /// </summary>
        public string DeviceId { get; set; }
        /// <summary>
        /// 逻辑删除标志
        /// </summary>
        public bool IsDeleted { get; set; }//逻辑删除
   
    }
}

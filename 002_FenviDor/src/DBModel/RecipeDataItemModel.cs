namespace FenviDor.DBModel
{
    /// <summary>
    /// 配方数据
    /// </summary>
    public class RecipeDataItemModel
    {
        /// <summary>
        /// 数据id
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 数据名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 是否是数据组
        /// </summary>
        public bool IsDataGroup { get; set; }
        /// <summary>
        /// 父级数据组
        /// </summary>
        public string FID { get; set; }
    }
}

namespace FenviDor.DBModel
{
    /// <summary>
    /// FormulaId holds the data group id and RecipeId holds the data id; the names do not match
    /// these meanings.
    /// </summary>
    public class RecipeDataModel
    {
        /// <summary>
        /// 配方ID
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 数据组ID
        /// </summary>
        public string FormulaId { get; set; }
        /// <summary>
        /// 数据ID
        /// </summary>
        public string RecipeId { get; set; }
        /// <summary>
        /// 字符名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 字符值
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// 寄存器个数
        /// </summary>
        public int AdressNum { get; set; }
    }
}

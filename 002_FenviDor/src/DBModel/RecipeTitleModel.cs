namespace FenviDor.DBModel
{
    /// <summary>
    /// Pairs a recipe with its title. Id here is the recipe data id, whereas in RecipeDataModel Id
    /// is the recipe id.
    /// </summary>
    public class RecipeTitleModel
    {
        /// <summary>
        /// 配方数据ID
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 配方ID
        /// </summary>
        public string FormulaId { get; set; }
        /// <summary>
        /// 数据ID
        /// </summary>
        public string RecipeId { get; set; }
        /// <summary>
        /// 寄存器个数
        /// </summary>
        public int AdressNum { get; set; }
        /// <summary>
        /// 配方标题
        /// </summary>
        public string RecipeTitle { get; set; }
    }
}

/*
 * Supplies the designer with one shared tool for placing recipe display components. Instance
 * creates the tool on first read. CreateModel returns a new RecipeDisplayInfo child part whose id
 * GenerateComponentId produces for that type.
 */
using FenviDor.Components.Parts.RecipePart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Tools
{
    /// <summary>
    /// RecipeDisplayTool
    /// </summary>
    public class RecipeDisplayTool : SettingFirstCreateComponentTool<RecipeDisplay>
    {
        #region Private Fields

        /// <summary>
        /// Backs Instance. It is null before the first read and then keeps the same tool.
        /// </summary>
        private static RecipeDisplayTool _instance;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Instance
        /// </summary>
        public static RecipeDisplayTool Instance
        {
            // The ?? operator builds the tool only when the field is null, so every caller gets
            // the same instance.
            get { return _instance ?? (_instance = new RecipeDisplayTool()); }
        }

        #endregion Public Properties

        #region Protected Methods

        /// <summary>
        /// 创建模型
        /// </summary>
        /// <returns>Graphic</returns>
        protected override GraphicsDesign.IGraphic CreateModel()
        {
            // Each call requests an id keyed on RecipeDisplayInfo and wraps it in a new child
            // part.
            return RecipeDisplayInfo.CreateAsChild(GenerateComponentId(typeof(RecipeDisplayInfo)));
        }

        #endregion Protected Methods
    }
}

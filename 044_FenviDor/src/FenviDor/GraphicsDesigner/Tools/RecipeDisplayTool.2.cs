/*
 * Supplies the designer tool that places a recipe display component, using one shared instance
 * whose CreateModel builds a RecipeDisplayInfo child under an id generated for RecipeDisplay.
 */
using FenviDor.Components.Parts.RecipePart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Tools;
using ICSharpCode.WpfDesign.AddIn;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class RecipeDisplayTool : SettingFirstCreateComponentTool<RecipeDisplay>
    {
        private static RecipeDisplayTool _instance;

        public static RecipeDisplayTool Instance
        {
            get { return _instance ?? (_instance = new RecipeDisplayTool()); }
        }

        protected override FenviDor.GraphicsDesign.IGraphic CreateModel()
        {
            // The result is cast to IGraphic, the type this override must return.
            return (FenviDor.GraphicsDesign.IGraphic)RecipeDisplayInfo.CreateAsChild(GenerateComponentId(typeof(RecipeDisplay)));

        }
    }
}

/*
 * Top-level recipe display model. It combines browse and keyboard settings, recipe column
 * settings, table drawing, conditional display, GUI query/export/import settings and control
 * settings.
 */
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;
using FenviDor.Hmi.Components.Parts.Recipe.Query;
using FenviDor.Hmi.Components.Parts.Recipe.RecipeSetting;

namespace FenviDor.Hmi.Components.Parts.Recipe
{
    public interface IRecipeDisplayModel : IComponentModel, IGraphicModel, IHasComment
    {
        IRecipeNormalSetting RecipeNormalSetting { get; }
        IRecipeSetting RecipeSetting { get; }
        ITableDrawingModel TableDrawing { get; }
        IDisplaySettingsWithConditionModel DisplaySettings { get; }
        IRecipeQuery RecipeQuery { get; }
        IControlSettingsPropertyModel ControlSettings { get; }
    }
}

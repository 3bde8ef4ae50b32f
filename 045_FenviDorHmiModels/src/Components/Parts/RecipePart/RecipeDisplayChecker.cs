/*
 * Validates a recipe display model by running the checker for each of its six parts against a
 * shared rule context. Each checker receives a child location built from a frame in
 * RecipeDisplayLocationTable, so any problem it reports points at the part it came from. These are
 * the same frames the address provider and the location manager use.
 */
namespace FenviDor.Hmi.Models.Components.Parts.RecipePart
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.Locating;
    using Rule;
    using FenviDor.Hmi.Components.Parts.Recipe;
    using FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig;
    using FenviDor.Hmi.Models.Components.Parts.RecipePart.NormaData;
    using FenviDor.Hmi.Models.Components.Parts.RecipePart.Query;
    using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
    using FenviDor.Hmi.Models.Components.Parts.ControlSetting;

    public class RecipeDisplayChecker : IChecker
    {
        private readonly IRecipeDisplayModel _model;
        public RecipeDisplayChecker([NotNull] IRecipeDisplayModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }
        public void Check(FenviDor.Hmi.Rule.IRuleContext ruleContext, Location parentLocation)
        {
            // Both arguments are checked before any part checker runs, so bad input throws before
            // any rule result has been added to the context.
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
            new RecipeNormalChecker(_model.RecipeNormalSetting).Check(ruleContext, parentLocation.AppendNew(RecipeDisplayLocationTable.RecipeNormalSetting));
            // The recipe-setting checker also receives RecipeNormalSetting, so its rules can take
            // values from the normal settings into account.
            new RecipeSettingChecker(_model.RecipeSetting, _model.RecipeNormalSetting).Check(ruleContext, parentLocation.AppendNew(RecipeDisplayLocationTable.RecipeSetting));
            new RecipeQueryChecker(_model.RecipeQuery).Check(ruleContext, parentLocation.AppendNew(RecipeDisplayLocationTable.RecipeQuery));
            new ControlSettingsPropertyChecker(_model.ControlSettings).Check(ruleContext, parentLocation.AppendNew(RecipeDisplayLocationTable.ControlSettings));
            new DisplaySettingsWithConditionChecker(_model.DisplaySettings).Check(ruleContext, parentLocation.AppendNew(RecipeDisplayLocationTable.DisplaySettings));
            // Runs last. It reads TableDrawing.PrinttingSettingInfo, so a null TableDrawing throws
            // after the earlier checkers have already reported.
            new PrinttingSettingChecker(_model.TableDrawing.PrinttingSettingInfo).Check(ruleContext, parentLocation.AppendNew(RecipeDisplayLocationTable.TableDrawing));
        }
    }
}

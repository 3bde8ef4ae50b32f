/*
 * Wraps a recipe display model for layout collection: the constructor keeps the model, and
 * CollectBuildItems yields one tuple pairing key 3843 with the recipe group list built from the
 * model, context and offset.
 */
namespace RecipeBuilders {
    
    
    internal class RecipePartBuilder : LayoutBuild.ILayoutBuildItems {
        private readonly object v_model;

        public RecipePartBuilder([Torvoto.Annotations.NotNullAttribute()] FenviDor.Hmi.Models.Components.Parts.RecipePart.RecipeDisplayModel model) {
            // Rejecting null here makes the failure happen at construction, not later inside the
            // deferred enumeration.
            if ((model == null)) {
                throw new System.ArgumentNullException("model");
            }
            this.v_model = model;
        }

        public System.Collections.Generic.IEnumerable<System.Tuple<uint, FenviDor.Build.Common.StructBase>> CollectBuildItems(System.Windows.Vector offset, BuildContexts.IBuildContext buildContext) {
            // The field is typed object, so the model is cast back before building.
            yield return new System.Tuple<uint, FenviDor.Build.Common.StructBase>(3843u, Accessors.ModelAccessors.BuildRecipeGroupList(((FenviDor.Hmi.Models.Components.Parts.RecipePart.RecipeDisplayModel)(this.v_model)), buildContext, offset));
        }
    }
}

/*
 * Small matcher objects each capture one value in a public field and expose instance predicates
 * that compare a candidate against it by identifier, in a form that can be passed as a filter. The
 * static helpers take `object`, cast it to the expected model type and read its `Id` or
 * `LanguageId`. A caller must assign the captured field before calling any predicate, since every
 * predicate reads it. A value of another type makes the cast throw `InvalidCastException`.
 */
namespace Accessors {
    
    
    internal static partial class ModelAccessors {
        
        /// <summary>
        /// Matches on `Guid` equality, so a formula row and a recipe item are paired when they
        /// share the same `Id`. Properties such as name play no part.
        /// </summary>
        private sealed class RecipeItemMatcher {
            
            public FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData recipeDataItem;
            
            internal bool MatchesFormula(FenviDor.Hmi.Models.Formula.FormulaDataModel t) {
                // A formula data row matches when its `Id` equals the captured recipe item's `Id`.
                // For example, both being the same Guid gives true.
                return GetFormulaId3(t).Equals(GetRecipeItemId(this.recipeDataItem));
            }
            
            internal bool MatchesRecipeItem(FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData t) {
                return GetRecipeItemId(t).Equals(GetRecipeItemId(this.recipeDataItem));
            }
            
            /// <summary>
            /// Casts before reading, so the argument must really be a `FormulaDataModel`.
            /// </summary>
            internal static System.Guid GetFormulaId3(object a) {
                return ((FenviDor.Hmi.Models.Formula.FormulaDataModel)(a)).Id;
            }
            
            internal static System.Guid GetRecipeItemId(object a) {
                return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData)(a)).Id;
            }
        }
        
        /// <summary>
        /// Compares a font entry's `LanguageId` with the captured language configuration's `Id` as
        /// plain integers.
        /// </summary>
        private sealed class LanguageFontMatcher {
            
            public FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigItem languageInfo;
            
            internal bool MatchesLanguageFirst(FenviDor.Hmi.Models.Components.Common.LocalizedFont.LocalizedFontData t) {
                // All four predicates use the same test. For example, a font with `LanguageId` 2
                // matches a language item whose `Id` is 2, and no other.
                return GetLocalizedLanguageId(t) == GetConfigLanguageId(this.languageInfo);
            }
            
            internal bool MatchesLanguageSecond(FenviDor.Hmi.Models.Components.Common.LocalizedFont.LocalizedFontData t) {
                return GetLocalizedLanguageId(t) == GetConfigLanguageId(this.languageInfo);
            }
            
            internal bool MatchesLanguageThird(FenviDor.Hmi.Models.Components.Common.LocalizedFont.LocalizedFontData t) {
                return GetLocalizedLanguageId(t) == GetConfigLanguageId(this.languageInfo);
            }
            
            internal bool MatchesLanguageFourth(FenviDor.Hmi.Models.Components.Common.LocalizedFont.LocalizedFontData t) {
                return GetLocalizedLanguageId(t) == GetConfigLanguageId(this.languageInfo);
            }
            
            internal static int GetLocalizedLanguageId(object a) {
                return ((FenviDor.Hmi.Models.Components.Common.LocalizedFont.LocalizedFontData)(a)).LanguageId;
            }
            
            internal static int GetConfigLanguageId(object a) {
                return ((FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigItem)(a)).Id;
            }
        }
        
        /// <summary>
        /// Pairs a formula with the recipe setting whose optional `RecipeId` points to it.
        /// </summary>
        private sealed class RecipeContext {
            
            public FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeSettingData info;
            
            internal bool MatchesRecipeId(FenviDor.Hmi.Models.Formula.FormulaModel t) {
                System.Guid formulaId = GetFormulaModelId(t);
                System.Nullable<System.Guid> recipeId = this.info.RecipeId;
                // When no recipe id is set, this returns false for every formula, so an unassigned
                // setting never matches. Otherwise the two Guids must be equal.
                return recipeId.HasValue && GuidsEqual(formulaId, recipeId.GetValueOrDefault());
            }
            
            internal static System.Guid GetFormulaModelId(object a) {
                return ((FenviDor.Hmi.Models.Formula.FormulaModel)(a)).Id;
            }
            
            internal static bool GuidsEqual(System.Guid a, System.Guid b) {
                return a == b;
            }
        }
        
        /// <summary>
        /// Uses the same `Id`-equality rule as `RecipeItemMatcher`, here over the captured `item`.
        /// </summary>
        private sealed class ItemOffsetState {
            
            public FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData item;
            
            internal bool MatchesFormulaDataId(FenviDor.Hmi.Models.Formula.FormulaDataModel t) {
                return GetFormulaDataId(t).Equals(GetRecipeItemSettingId(this.item));
            }
            
            /// <summary>
            /// Compares two recipe item settings by `Id` alone, so distinct objects with one Guid
            /// count as the same item.
            /// </summary>
            internal bool MatchesRecipeItemId(FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData t) {
                return GetRecipeItemSettingId(t).Equals(GetRecipeItemSettingId(this.item));
            }
            
            internal static System.Guid GetFormulaDataId(object a) {
                return ((FenviDor.Hmi.Models.Formula.FormulaDataModel)(a)).Id;
            }
            
            internal static System.Guid GetRecipeItemSettingId(object a) {
                return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData)(a)).Id;
            }
        }
    }
}

using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig
{
    /// <summary>
    /// Location frames for the recipe setting entries, keyed by fixed names.
    /// </summary>
    public class RecipeSettingLocationTable
    {
        /// <summary>
        /// Recipe Name.
        /// </summary>
        public static IdentityLocationFrame RecipeId
        {
            // Each get returns a new frame instance, so callers should not expect the same object
            // twice.
            get
            {
                return
                    new IdentityLocationFrame("RecipeId");
            }
        }

        /// <summary>
        /// Items of recipe.
        /// </summary>
        public static IdentityLocationFrame RecipeItems
        {
            get
            {
                return
                    new IdentityLocationFrame("RecipeItems");
            }
        }

        /// <summary>
        /// Numeric minimum and maximum restriction of entering value in recipe.
        /// </summary>
        public static IdentityLocationFrame NumericLimit
        {
            get
            {
                return
                    new IdentityLocationFrame("NumericLimit");
            }
        }

        /// <summary>
        /// Asynchronous buttons option.
        /// </summary>
        public static IdentityLocationFrame AsyncButtons
        {
            get
            {
                return
                    new IdentityLocationFrame("AsyncButtons");
            }
        }
    }
}

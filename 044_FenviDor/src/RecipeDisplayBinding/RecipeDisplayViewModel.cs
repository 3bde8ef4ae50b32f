/*
 * Defines the view model for a RecipeDisplay view and its RecipeDisplayInfo part; its only
 * customization is taking the recipe-display style key from BinderResources.
 */
using FenviDor.Components.Parts.RecipePart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Binders.Components;
using System.Windows;

namespace RecipeDisplayBinding
{
    class RecipeDisplayViewModel : ViewModelBase<RecipeDisplay, RecipeDisplayInfo>
    {
        protected override ComponentResourceKey GetComponentResourceKey()
        {
            return BinderResources.RecipeDisplayStyleKey;
        }
    }
}

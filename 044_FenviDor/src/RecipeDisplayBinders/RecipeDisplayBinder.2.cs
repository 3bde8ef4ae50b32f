/*
 * Despite its name, this is a view model rather than a binder. It ties the RecipeDisplay shape to
 * RecipeDisplayInfo and takes its style from a fixed key in the shared binder resources.
 */
namespace RecipeDisplayBinders
{
    using System.Windows;
    using FenviDor.Components.Parts.RecipePart;
    using FenviDor.GraphicsDesigner.Binders;
    using FenviDor.GraphicsDesigner.Binders.Components;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    
    internal class RecipeDisplayBinder : ViewModelBase<RecipeDisplay, RecipeDisplayInfo>
    {
        protected override ComponentResourceKey GetComponentResourceKey()
        {
            return BinderResources.RecipeDisplayStyleKey;
        }
    }
}

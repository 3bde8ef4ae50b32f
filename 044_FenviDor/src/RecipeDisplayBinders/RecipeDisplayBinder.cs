/*
 * A view model, despite its binder name, that ties the RecipeDisplay shape to RecipeDisplayInfo.
 * It binds during construction and supplies the recipe display style key.
 */
using System.Windows;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.GraphicsDesigner.Binders.Text;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Components.Parts.RecipePart;

namespace RecipeDisplayBinders
{
    /// <summary>
    ///     Represents the <see cref="ViewModelBase{TView,TModel}" /> of <see cref="RecipeDisplay" />
    /// </summary>
    internal class RecipeDisplayBinder : ViewModelBase<RecipeDisplay, RecipeDisplayInfo>
    {
        public RecipeDisplayBinder(RecipeDisplay view, RecipeDisplayInfo model) : base(view, model)
        {
            // Bind runs in the constructor, so the view is bound as soon as this object is
            // created.
            Bind();
        }

        protected override ComponentResourceKey GetComponentResourceKey()
        {
            return BinderResources.RecipeDisplayStyleKey;
        }
    }
}

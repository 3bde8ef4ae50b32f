/*
 * Lets a view pick a recipe by Guid from the current project's formula list and open it. On
 * initialization it loads that list, then clears a stored selection whose id matches no formula.
 * SelectRecipe hands the selected id to the formula service. Without a current project the list is
 * null and both steps do nothing.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Services;
using ContinuousLinq;
using Caliburn.Micro;
using FenviDor.Hmi.FormulaLibrary;

namespace FenviDor.Hmi.Components.Parts.Recipe.DataConfig
{
    public class RecipeDataSourceSelectorViewModel : Screen
    {
        #region Fields

        private readonly IEventAggregator _eventAggregator;
        private ReadOnlyContinuousCollection<IFormulaInfo> _recipes;
        private Guid _selectedRecipeId;

        #endregion

        #region Properties

        public ReadOnlyContinuousCollection<IFormulaInfo> Recipes
        {
            get => _recipes;
            set
            {
                if (value == _recipes)
                {
                    return;
                }

                _recipes = value;

                NotifyOfPropertyChange(() => Recipes);
            }
        }

        public Guid SelectedRecipeId
        {
            get => _selectedRecipeId;
            set
            {
                if (value == _selectedRecipeId)
                {
                    return;
                }

                _selectedRecipeId = value;

                NotifyOfPropertyChange(() => SelectedRecipeId);
            }
        }

        #endregion

        #region CTR

        public RecipeDataSourceSelectorViewModel([NotNull] IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
        }

        #endregion

        protected override void OnInitialize()
        {
            // This is null when no project is open, which leaves the selection check below
            // skipped.
            Recipes = HmiServices.ProjectService.CurrentProject?.Services.FormulaService.Formulas;

            // Example: an id kept from an earlier project that matches none of these formulas is
            // reset to Guid.Empty; an empty list also resets it, since All is true there.
            if (Recipes != null && SelectedRecipeId != Guid.Empty && Recipes.All(t => !t.Id.Equals(SelectedRecipeId)))
            {
                SelectedRecipeId = Guid.Empty;
            }

            base.OnInitialize();
        }

        public void SelectRecipe()
        {
            // SelectedRecipeId may still be Guid.Empty here if nothing was chosen.
            HmiServices.ProjectService.CurrentProject?.Services.FormulaService.OpenFormula(SelectedRecipeId);
        }
    }
}

/*
 * Code-behind for the recipe query view, which only builds the XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows.Controls;
using Caliburn.Micro;
using FenviDor.Components;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.Hmi.Services;

namespace FenviDor.Hmi.Components.Parts.Recipe.Query
{
    /// <summary>
    /// Interaction logic for RecipeQueryView.xaml
    /// </summary>
    public partial class RecipeQueryView : UserControl
    {
        public RecipeQueryView()
        {
            InitializeComponent();
        }
    }
}

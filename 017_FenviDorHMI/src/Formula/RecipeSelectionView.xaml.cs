namespace FenviDor.Hmi.Formula
{
    /// <summary>
    /// View of RecipeSelectionViewModel: the recipe
    /// library, the selected recipe's data, and OK/Cancel.
    /// </summary>
    public partial class RecipeSelectionView
    {
        public RecipeSelectionView()
        {
            InitializeComponent();
        }
    }
}

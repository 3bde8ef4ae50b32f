namespace FenviDor.Hmi.Components.Parts.Recipe.DataConfig
{
    /// <summary>
    /// The recipe selector of the recipe display's data settings (RecipeDataSourceSelectorViewModel).
    /// </summary>
    public partial class RecipeDataSourceSelectorView
    {
        public RecipeDataSourceSelectorView()
        {
            InitializeComponent();
        }
    }
}

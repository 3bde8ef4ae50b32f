/*
 * Code-behind for the normal recipe settings view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.Recipe.NormalInfo
{
    public partial class RecipeNormalView : UserControl
    {
        public RecipeNormalView()
        {
            InitializeComponent();
        }
    }
}

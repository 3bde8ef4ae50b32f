/*
 * Code-behind for the favorites category dialog; the view model creates it, and its constructor
 * only loads the markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// Interaction logic for AddToFavoritesCategoryView.xaml
    /// </summary>
    public partial class AddToFavoritesCategoryView : UserControl
    {
        public AddToFavoritesCategoryView()
        {
            InitializeComponent();
        }
    }
}

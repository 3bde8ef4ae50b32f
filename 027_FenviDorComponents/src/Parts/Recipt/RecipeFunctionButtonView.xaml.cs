/*
 * Code-behind for the recipe function button view; the constructor only loads the XAML-defined
 * content through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Components.Parts.Recipt
{
    /// <summary>
    /// RecipeFunctionButtonView.xaml 的交互逻辑
    /// </summary>
    public partial class RecipeFunctionButtonView : UserControl
    {
        public RecipeFunctionButtonView()
        {
            InitializeComponent();
        }
    }
}

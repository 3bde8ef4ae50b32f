/*
 * WPF user control that GraphCreateCategoryViewModel returns as its view; it only loads its
 * markup.
 */
using System.Windows.Controls;

namespace FenviDor.Components.Parts.SwitchPart
{
    public partial class GraphCreateCategoryView : UserControl
    {
        public GraphCreateCategoryView()
        {
            InitializeComponent();
        }
    }
}

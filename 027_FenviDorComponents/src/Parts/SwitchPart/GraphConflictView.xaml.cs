/*
 * WPF user control that GraphConflictViewModel creates as its view; it only loads its markup.
 */
using System.Windows.Controls;

namespace FenviDor.Components.Parts.SwitchPart
{
    public partial class GraphConflictView : UserControl
    {
        public GraphConflictView()
        {
            InitializeComponent();
        }
    }
}

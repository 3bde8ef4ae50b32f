/*
 * WPF user control that GraphCreateViewModel creates as its view; it only loads its markup.
 */
using System.Windows.Controls;
using System.Windows.Threading;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.SwitchPart
{
    public partial class GraphCreateView : UserControl
    {
        public GraphCreateView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a WPF user control; its constructor only loads the XAML-defined component.
 */
using System.Windows.Controls;

namespace FenviDor.HMI.Designer.Operations.Paste
{
    /// <summary>
    /// AskRenameView.xaml の相互作用ロジック
    /// </summary>
    public partial class AskRenameView : UserControl
    {
        public AskRenameView()
        {
            InitializeComponent();
        }
    }
}

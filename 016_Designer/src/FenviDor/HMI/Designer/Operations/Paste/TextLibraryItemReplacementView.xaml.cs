/*
 * Code-behind for another WPF user control; its constructor does nothing except load the markup
 * defined in XAML.
 */
using System.Windows.Controls;

namespace FenviDor.HMI.Designer.Operations.Paste
{
    /// <summary>
    /// TextLibraryItemReplacementView.xaml の相互作用ロジック
    /// </summary>
    public partial class TextLibraryItemReplacementView : UserControl
    {
        public TextLibraryItemReplacementView()
        {
            InitializeComponent();
        }
    }
}

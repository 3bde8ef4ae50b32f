/*
 * Code-behind for the create-macro dialog content; it only loads the XAML.
 */
using System.Windows.Controls;

namespace FenviDor.Macro
{
    /// <summary>
    /// CreateMacroView.xaml 的交互逻辑
    /// </summary>
    public partial class CreateMacroView:UserControl
    {
        public CreateMacroView()
        {
            InitializeComponent();
        }
    }
}

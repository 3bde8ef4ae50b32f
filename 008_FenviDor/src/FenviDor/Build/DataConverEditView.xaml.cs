/*
 * WPF user control code-behind whose only logic is loading the layout declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Build
{
    /// <summary>
    /// DataConverEditView.xaml 的交互逻辑
    /// </summary>
    public partial class DataConverEditView : UserControl
    {
        public DataConverEditView()
        {
            // Builds the XAML-declared elements; named elements stay null until this call.
            InitializeComponent();
        }
    }
}

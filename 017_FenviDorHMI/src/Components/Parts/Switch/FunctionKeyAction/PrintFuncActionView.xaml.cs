/*
 * Code-behind for the print function-key action view; it only loads its XAML content through
 * InitializeComponent.
 */
using System.Windows.Controls;


namespace FenviDor.Hmi.Components.Parts.Switch.FunctionKeyAction
{
    /// <summary>
    /// PrintFuncActionView.xaml 的交互逻辑
    /// </summary>
    public partial class PrintFuncActionView:UserControl
    {
        public PrintFuncActionView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the data group edit view; it only loads its XAML.
 */
using Torvoto.Annotations;
using System.Windows.Controls;

namespace FenviDor.HMI.Formula
{
    /// <summary>
    /// ReciptFunctionGroupDataView.xaml 的交互逻辑
    /// </summary>
    public partial class ReciptFunctionGroupDataView : UserControl
    {
        public ReciptFunctionGroupDataView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the CSV import/export view; it only loads its XAML.
 */
using Torvoto.Annotations;
using System.Windows.Controls;

namespace FenviDor.HMI.Formula
{
    /// <summary>
    /// ReciptFunctionNormalIECsvView.xaml 的交互逻辑
    /// </summary>
    public partial class ReciptFunctionNormalIECsvView : UserControl
    {
        public ReciptFunctionNormalIECsvView()
        {
            InitializeComponent();
        }
    }
}

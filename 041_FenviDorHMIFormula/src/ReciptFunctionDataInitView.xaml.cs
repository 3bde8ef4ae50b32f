/*
 * Code-behind for the data-init view; it only loads its markup in the constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.HMI.Formula
{
    /// <summary>
    /// ReciptFunctionDataInitView.xaml 的交互逻辑
    /// </summary>
    public partial class ReciptFunctionDataInitView : UserControl
    {
        public ReciptFunctionDataInitView()
        {
            InitializeComponent();
        }
    }
}

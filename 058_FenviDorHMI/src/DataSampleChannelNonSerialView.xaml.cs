/*
 * Code-behind for the non-serial data sample channel view; its constructor only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.HMI
{
    /// <summary>
    /// DataSampleChannelNonSerialView.xaml 的交互逻辑
    /// </summary>
    public partial class DataSampleChannelNonSerialView : UserControl
    {
        public DataSampleChannelNonSerialView()
        {
            InitializeComponent();
        }
    }
}

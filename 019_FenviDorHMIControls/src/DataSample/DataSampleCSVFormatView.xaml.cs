/*
 * Code-behind of the view that DataSampleCSVFormatViewModel creates; its constructor only loads
 * the XAML-defined content.
 */
using System.Windows.Controls;

namespace FenviDor.HMI.Controls.DataSample
{
    /// <summary>
    /// DataSampleCSVFormatView.xaml 的交互逻辑
    /// </summary>
    public partial class DataSampleCSVFormatView : UserControl
    {
        public DataSampleCSVFormatView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the numeric limit view; the constructor only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Common.NumericLimit
{
    /// <summary>
    /// NumericLimitView.xaml 的交互逻辑
    /// </summary>
    public partial class NumericLimitView : UserControl
    {
        public NumericLimitView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the indicator register-control view; its constructor only loads the XAML-defined
 * content.
 */
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;

namespace FenviDor.Hmi.Components.Parts.Indicator
{
    /// <summary>
    /// IndicatorRegisterControlView.xaml 的交互逻辑
    /// </summary>
    public partial class IndicatorRegisterControlView : UserControl
    {
        public IndicatorRegisterControlView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the condition control view; it only loads the XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Common.ConditionControl
{
    /// <summary>
    /// ConditionControlView.xaml 的交互逻辑
    /// </summary>
    public partial class ConditionControlView : UserControl
    {
        public ConditionControlView()
        {
            InitializeComponent();
        }
    }
}

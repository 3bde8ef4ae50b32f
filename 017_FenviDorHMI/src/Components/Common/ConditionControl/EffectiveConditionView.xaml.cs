/*
 * Code-behind for the effective-condition view; it only loads the XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Common.ConditionControl
{
    /// <summary>
    /// EffectiveConditionView.xaml 的交互逻辑
    /// </summary>
    public partial class EffectiveConditionView : UserControl
    {
        public EffectiveConditionView()
        {
            InitializeComponent();
        }
    }
}

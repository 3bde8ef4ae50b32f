/*
 * Code-behind for the combination-type editor view, which only loads its XAML.
 * MqttCombinationTypeViewModel creates it in CreateView.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.HMI.Controls.MqttLib
{
    /// <summary>
    /// MqttCombinationTypeView.xaml 的交互逻辑
    /// </summary>
    public partial class MqttCombinationTypeView : UserControl
    {
        /// <summary>
        /// MqttCombinationTypeView
        /// </summary>
        public MqttCombinationTypeView()
        {
            InitializeComponent();
        }
    }
}

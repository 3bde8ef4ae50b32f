/*
 * Code-behind for the bit-calculation action view; it does nothing beyond building its
 * XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using Csla.Xaml;
using FenviDor.Services;

namespace FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction
{
    /// <summary>
    /// BitCaculateOperationView.xaml 的交互逻辑
    /// </summary>
    public partial class BitCaculateOperationView : UserControl
    {
        public BitCaculateOperationView()
        {
            this.InitializeComponent();
        }
    }
}

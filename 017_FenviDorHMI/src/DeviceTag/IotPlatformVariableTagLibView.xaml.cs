/*
 * Code-behind for a WPF user control; its constructor only loads the XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace FenviDor.Hmi.DeviceTag
{
    /// <summary>
    /// IotPlatformVariableTagLibView.xaml 的交互逻辑
    /// </summary>
    public partial class IotPlatformVariableTagLibView : UserControl
    {
        public IotPlatformVariableTagLibView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the FlexLINK settings user control; its constructor only loads the XAML-defined
 * layout through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetPLC;

namespace FenviDor.HMI.HMISetting
{
  /// <summary>
  /// FlexLinkSettingView.xaml 的交互逻辑
  /// </summary>
  public partial class FlexLINKSettingView : UserControl
  {
    public FlexLINKSettingView()
    {
      this.InitializeComponent();
    }
  }
}

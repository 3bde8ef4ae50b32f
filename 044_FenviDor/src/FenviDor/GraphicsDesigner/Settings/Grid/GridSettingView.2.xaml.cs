/*
 * Code-behind for the grid settings view; the constructor only loads the controls declared in its
 * XAML.
 */
using System.Windows.Controls;

namespace FenviDor.GraphicsDesigner.Settings.Grid
{
  /// <summary>
  /// GridSettingView.xaml 的交互逻辑
  /// </summary>
  public partial class GridSettingView : UserControl
  {
    public GridSettingView()
    {
      this.InitializeComponent();
    }
  }
}

/*
 * Code-behind for the online patch upgrade view; it only loads the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.PatchUpdate
{
    /// <summary>
    /// 在线补丁升级界面窗口
    /// </summary>
    public partial class PatchOnlineView : UserControl
    {
        public PatchOnlineView()
        {
            InitializeComponent();
        }
    }
}

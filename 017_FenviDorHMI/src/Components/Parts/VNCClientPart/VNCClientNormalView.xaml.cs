/*
 * Code-behind for a WPF user control whose constructor only loads its XAML layout through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.VNCClientPart
{
    /// <summary>
    /// VNCClientNormalView.xaml 的交互逻辑
    /// </summary>
    public partial class VNCClientNormalView : UserControl
    {
        public VNCClientNormalView()
        {
            InitializeComponent();
        }
    }
}

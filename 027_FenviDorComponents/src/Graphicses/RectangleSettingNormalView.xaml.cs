/*
 * Code-behind whose constructor only loads the markup-defined layout through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    ///     RectangleSettingNormalView.xaml 的交互逻辑
    /// </summary>
    public partial class RectangleSettingNormalView
    {
        public RectangleSettingNormalView()
        {
            InitializeComponent();
        }
    }
}

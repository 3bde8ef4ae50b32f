/*
 * Code-behind whose constructor only loads the markup-defined layout via InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    ///     PolygonSettingNormalView.xaml 的交互逻辑
    /// </summary>
    public partial class PolygonSettingNormalView
    {
        public PolygonSettingNormalView()
        {
            InitializeComponent();
        }
    }
}

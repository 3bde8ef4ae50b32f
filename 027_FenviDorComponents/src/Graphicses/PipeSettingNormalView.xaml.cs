/*
 * Code-behind whose constructor only loads the markup-defined layout through InitializeComponent,
 * with nothing else.
 */
using System.Windows;
using System.Windows.Controls;
using FenviDor.Hmi.Components.Graphicses;
using Microsoft.Windows.Controls;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    ///     PipeSettingNormalView.xaml 的交互逻辑
    /// </summary>
    public partial class PipeSettingNormalView
    {
        public PipeSettingNormalView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the sector's general settings view; it only loads the components declared in its
 * XAML.
 */
using System.Windows.Controls;
using System.Windows.Markup;
using FenviDor.Hmi.Locating;
using System.Windows;
using FenviDor.Services.Fs;
using FenviDor.Locating;
using FenviDor.Asynchronous;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// SectorSettingNormalView.xaml 的交互逻辑
    /// </summary>
    public partial class SectorSettingNormalView : UserControl
    {
        public SectorSettingNormalView()
        {
            this.InitializeComponent();
        }
    }
}

/*
 * Code-behind for the sound settings view; it only loads the XAML-defined component.
 */
#region using

using System.Windows.Controls;

#endregion

namespace FenviDor.Hmi.Components.Common.Sound
{
    /// <summary>
    /// 声音设置界面
    /// </summary>
    public partial class SoundSettingsView 
    {
        public SoundSettingsView()
        {
            InitializeComponent();
        }
    }
}

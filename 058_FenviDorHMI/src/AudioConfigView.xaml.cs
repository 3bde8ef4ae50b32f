/*
 * Code-behind for the audio configuration view; its constructor only loads the XAML content
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace FenviDor.HMI
{
    /// <summary>
    /// AudioConfigView.xaml 的交互逻辑
    /// </summary>
    public partial class AudioConfigView : UserControl
    {
        public AudioConfigView()
        {
            InitializeComponent();
        }
    }
}

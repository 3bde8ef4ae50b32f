using System.Windows;
using System.Windows.Controls;

// ReSharper disable once CheckNamespace
namespace FenviDor.Components.Parts.VideoMediaPart
{
    /// <summary>
    /// CameraNormalView.xaml 的交互逻辑
    /// </summary>
    public partial class CameraNormalView : UserControl
    {
        /// <summary>
        /// Only builds the visual tree; there is no code-behind logic.
        /// </summary>
        public CameraNormalView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the scale property user control. Its layout comes entirely from its XAML.
 */
using System.Windows.Controls;

namespace FenviDor.Components.Parts
{
    /// <summary>
    /// ScalePropertyControl.xaml 的交互逻辑
    /// </summary>
    public partial class ScalePropertyControl : UserControl
    {
        public ScalePropertyControl()
        {
            InitializeComponent();
        }
    }
}

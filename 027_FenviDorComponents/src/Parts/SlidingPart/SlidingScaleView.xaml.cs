/*
 * Code-behind for the slider scale property page; it only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Components.Parts.SlidingPart
{
    /// <summary>
    /// 滑动块刻度属性界面.
    /// </summary>
    public partial class SlidingScaleView
    {
        public SlidingScaleView()
        {
            InitializeComponent();
        }
    }
}

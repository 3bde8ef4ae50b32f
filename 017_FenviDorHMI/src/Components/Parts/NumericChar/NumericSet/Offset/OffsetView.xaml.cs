/*
 * Code-behind for the offset settings view; the constructor only builds the layout declared in the
 * XAML through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;

namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.Offset
{
    /// <summary>
    /// OffsetView.xaml 的交互逻辑
    /// </summary>
    public partial class OffsetView : UserControl
    {
        /// <summary>
        /// 构造
        /// </summary>
        public OffsetView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the ratio conversion view; the constructor only builds the XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.Ratio
{
    /// <summary>
    /// RatioConversionView.xaml 的交互逻辑
    /// </summary>
    public partial class RatioConversionView : UserControl
    {
        /// <summary>
        /// 构造
        /// </summary>
        public RatioConversionView()
        {
            InitializeComponent();
        }
    }
}

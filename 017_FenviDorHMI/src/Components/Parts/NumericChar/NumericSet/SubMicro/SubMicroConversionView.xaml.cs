/*
 * Code-behind for the sub-macro conversion view; it only loads the XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.SubMicro
{
    /// <summary>
    /// SubMicroConversionView.xaml 的交互逻辑
    /// </summary>
    public partial class SubMicroConversionView : UserControl
    {
        public SubMicroConversionView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind that builds a WPF user control from its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.NumericChar.NormalInfo
{
    /// <summary>
    /// NumericCharNormalView.xaml 的互動邏輯
    /// </summary>
    public partial class NumericCharNormalView : UserControl
    {
        public NumericCharNormalView()
        {
            // Loads the XAML-declared elements, so named elements are null until this call has
            // run.
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the string type selection view; the constructor only builds the XAML-defined
 * controls.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.StringTypeSelect
{
    /// <summary>
    /// StringTypeSelectView.xaml 的交互逻辑
    /// </summary>
    public partial class StringTypeSelectView : UserControl
    {
        public StringTypeSelectView()
        {
            InitializeComponent();
        }

    }
}

/*
 * Code-behind for the static text appearance view; the constructor only loads its XAML-defined
 * content.
 */
namespace FenviDor.Components.Graphicses
{
    using System.Windows.Controls;

    /// <summary>
    /// StaticTextAppearanceView.xaml 的交互逻辑
    /// </summary>
    public partial class StaticTextAppearanceView : UserControl
    {
        public StaticTextAppearanceView()
        {
            this.InitializeComponent();
        }
    }
}

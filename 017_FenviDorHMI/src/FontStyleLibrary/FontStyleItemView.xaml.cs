/*
 * WPF user control code-behind whose constructor only builds its XAML-defined content.
 */
using System.Windows.Controls;

namespace FenviDor.Hmi.FontStyleLibrary
{
    /// <summary>
    ///     字体样式库管理信息
    /// </summary>
    public partial class FontStyleItemView : UserControl
    {
        public FontStyleItemView()
        {
            InitializeComponent();
        }
    }
}

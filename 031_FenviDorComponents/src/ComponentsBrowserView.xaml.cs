using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Components
{
    /// <summary>
    /// 组件浏览器视图。
    /// </summary>
    public partial class ComponentsBrowserView : UserControl
    {
        /// <summary>
        /// <see cref="ComponentsBrowserView"/> 的构造器。
        /// </summary>
        public ComponentsBrowserView()
        {
            // Loads the XAML markup; the view has no other logic.
            InitializeComponent();
        }
    }
}

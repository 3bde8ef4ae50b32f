/*
 * Code-behind whose constructor only loads the markup-defined layout through InitializeComponent.
 * The class defines nothing else.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// PolyLineSettingNormalView.xaml 的交互逻辑
    /// </summary>
    public partial class PolyLineSettingNormalView
    {
        /// <summary>
        /// PolyLineSettingNormalView控件构造函数。
        /// </summary>
               
        public PolyLineSettingNormalView()
        {
            InitializeComponent();
        }
    }
    
}

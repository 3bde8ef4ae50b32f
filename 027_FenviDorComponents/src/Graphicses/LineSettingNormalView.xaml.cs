/*
 * Code-behind whose constructor only loads the markup-defined layout through InitializeComponent.
 * The class adds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using Torvoto.Controls;
using Microsoft.Windows.Controls;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// LineSettingNormalView.xaml 的交互逻辑
    /// </summary>
    public partial class LineSettingNormalView
    {
        /// <summary>
        /// LineSettingNormalView控件构造函数。
        /// </summary>
        public LineSettingNormalView()
        {
            InitializeComponent();
        }
    }
    
}

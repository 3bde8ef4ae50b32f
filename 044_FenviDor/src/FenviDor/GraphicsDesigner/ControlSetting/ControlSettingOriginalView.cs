/*
 * Code-behind for a partial view class whose constructor only loads the content declared in its
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.GraphicsDesigner.ControlSetting
{
    /// <summary>
    /// ControlSettingOriginalView.xaml の相互作用ロジック
    /// </summary>
    public partial class ControlSettingOriginalView 
    {

		public ControlSettingOriginalView() : base()
		{
			// The named elements from the markup exist only after this call, so other code in the
			// constructor must follow it.
			this.InitializeComponent();
		}
	}
}

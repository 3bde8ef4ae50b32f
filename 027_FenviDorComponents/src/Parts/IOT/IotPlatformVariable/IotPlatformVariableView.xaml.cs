using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Components.Parts.IOT.IotPlatformVariable {
    /// <summary>
    /// IotPlatformVariableView.xaml 的交互逻辑
    /// </summary>
    public partial class IotPlatformVariableView : UserControl {
		/// <summary>
		/// Code-behind only; the variable list comes from bindings.
		/// </summary>
		public IotPlatformVariableView()
		{
			this.InitializeComponent();
		}
	}
}

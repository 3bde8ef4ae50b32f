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
			// The view model's sorting (AddrGrid_Sorting) tells the columns apart by these header texts.
			var headers = new[] { "Name_not", "Device", "Datatype", "Comment", "Read.and.write.type", "Attribute" };
			for (var i = 0; i < headers.Length; i++)
				this.DataPlatformVariable.Columns[i + 1].Header = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.IoT.Function.Variable." + headers[i] + "}");
		}
	}
}

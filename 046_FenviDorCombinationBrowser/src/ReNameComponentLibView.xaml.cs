/*
 * Code-behind for the component rename dialog's WPF user control; it only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.CombinationBrowser
{
	/// <summary>
	/// ReNameComponentLibView.xaml 的交互逻辑
	/// </summary>
	public partial class ReNameComponentLibView : System.Windows.Controls.UserControl
	{
		public ReNameComponentLibView()
		{
			this.InitializeComponent();
		}
	}
}

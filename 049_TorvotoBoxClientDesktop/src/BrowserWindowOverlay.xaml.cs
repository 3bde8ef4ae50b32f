/*
 * A WPF overlay whose TitleBarHeight dependency property can be bound from its own XAML.
 */
using System.Windows;

namespace Torvoto.Box.Client.Desktop
{
	public partial class BrowserWindowOverlay
	{
		public BrowserWindowOverlay()
		{
			// The overlay is set as its own data context before its XAML loads, so bindings
			// resolve against properties such as TitleBarHeight.
			DataContext = this;
			InitializeComponent();
		}

		public static readonly DependencyProperty TitleBarHeightProperty =
			DependencyProperty.Register("TitleBarHeight", typeof (double), typeof (BrowserWindowOverlay), new PropertyMetadata(0.0));

		public double TitleBarHeight
		{
			get
			{
				return (double) GetValue(TitleBarHeightProperty);
			}
			set
			{
				SetValue(TitleBarHeightProperty, value);
			}
		}
	}
}

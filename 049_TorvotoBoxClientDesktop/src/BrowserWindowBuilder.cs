/*
 * Supplies the browser host with desktop window objects: dialog windows are built as MainWindow
 * and each overlay as a new BrowserWindowOverlay.
 */
using Torvoto.Cef;

namespace Torvoto.Box.Client.Desktop
{
	public class BrowserWindowBuilder : IBrowserWindowFactory
	{
		public ICefBrowserWindow CreateDialogWindow(BrowserHostSettings settings, IBrowserWindowFactory browserWindowFactory, BrowserHost browserHost)
		{
			return new MainWindow(settings, browserWindowFactory, browserHost);
		}

		public BrowserWindowOverlayBase CreateBrowserWindowOverlay(System.Windows.Window window)
		{
			return new BrowserWindowOverlay();
		}
	}
}

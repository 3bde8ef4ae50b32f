using System.Windows.Controls;

namespace Torvoto.Cef
{
    /// <summary>
    /// WPF content laid over a browser window (title bar and the like).
    /// </summary>
    public class BrowserWindowOverlayBase : UserControl
    {
    }
}

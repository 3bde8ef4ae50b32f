using System.Windows;
using Torvoto.Infrastructure;
using FenviDor.Workbench;

namespace FenviDor.Services.Fs
{
    /// <summary>
    /// Static access to the workbench.
    /// </summary>
    public static class Workbench
    {
        public static Window MainWindow
        {
            get { return IoC.Resolve<IWorkbench>().MainWindow; }
        }

        public static void CloseAllViewsAndSave()
        {
            IoC.Resolve<IWorkbench>().CloseAllViewsAndSave();
        }
    }
}

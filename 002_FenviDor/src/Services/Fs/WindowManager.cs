using System.Collections.Generic;
using Caliburn.Micro;
using IoC = Torvoto.Infrastructure.IoC;

namespace FenviDor.Services.Fs
{
    /// <summary>
    /// Static access to the program's window manager.
    /// </summary>
    public static class WindowManager
    {
        public static bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            return IoC.Resolve<IWindowManager>().ShowDialog(rootModel, context, settings);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using FenviDor.Workbench;
using ICSharpCode.SharpDevelop.Commands;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.Main.Workbench
{
    /// <summary>
    /// The add-in's workbench: the host's workbench (WorkbenchSingleton) as the add-in's code sees it.
    /// </summary>
    public sealed class SdWorkbench : FenviDor.Workbench.IWorkbench
    {
        private static ICSharpCode.SharpDevelop.Gui.IWorkbench Host
        {
            get { return WorkbenchSingleton.Workbench; }
        }

        public Window MainWindow
        {
            get { return WorkbenchSingleton.MainWindow; }
        }

        public IViewContent ActiveViewContent
        {
            get { return Host.ActiveViewContent; }
        }

        public ICollection<IViewContent> ViewContentCollection
        {
            get { return Host.ViewContentCollection; }
        }

        public event EventHandler<ViewContentEventArgs> ViewOpened
        {
            add { Host.ViewOpened += value; }
            remove { Host.ViewOpened -= value; }
        }

        public event EventHandler<ViewContentEventArgs> ViewClosed
        {
            add { Host.ViewClosed += value; }
            remove { Host.ViewClosed -= value; }
        }

        /// <summary>
        /// Saves the changed documents, then closes every document.
        /// </summary>
        public void CloseAllViewsAndSave()
        {
            new SaveAllFiles().Run();
            foreach (var view in Host.ViewContentCollection.ToList())
            {
                Host.CloseView(view);
            }
        }
    }
}

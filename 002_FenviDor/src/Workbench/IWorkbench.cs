using System;
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.Workbench
{
    /// <summary>
    /// The add-in's view of the host workbench: its main window and the open documents.
    /// </summary>
    public interface IWorkbench
    {
        Window MainWindow { get; }

        IViewContent ActiveViewContent { get; }

        ICollection<IViewContent> ViewContentCollection { get; }

        event EventHandler<ViewContentEventArgs> ViewOpened;

        event EventHandler<ViewContentEventArgs> ViewClosed;

        /// <summary>
        /// Closes every open document, saving each changed one first.
        /// </summary>
        void CloseAllViewsAndSave();
    }
}

/*
 * Shows the About window modally, owned by the main workbench window. The window is built from the
 * current product information and from the culture options resolved from the container.
 */
using System.Windows;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;
using Torvoto.Infrastructure;
using FenviDor.About;
using FenviDor.Options;
using FenviDor.Services.Fs;

namespace FenviDor.AddIn.Commands.StudioHelp
{
    class AboutCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            System.Windows.Window window = new AboutWindow(ProductInformation.Current, IoC.Resolve<ICultureOptions>());
            window.Owner = WorkbenchSingleton.MainWindow;
            window.ShowDialog();
        }
    }
}

/*
 * Opens the cross-project copy window as a modal dialog through the IoC-resolved window manager.
 * Each run creates a fresh view model, so no state carries over between openings.
 */
using System.Windows;
using Caliburn.Micro;
using FenviDor.HMI.Window.CrossProjectCopy;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;
using Torvoto.Infrastructure;
using IoC = Torvoto.Infrastructure.IoC;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.AddIn.Commands.Edit
{
    public class CrossProjectCopyCommand : AbstractMenuCommand
    {

        #region AbstractMenuCommand 成员

        public override void Run()
        {
            var windowsManager = IoC.Resolve<IWindowManager>();
            var model = new CrossProjectCopyWindowViewModel();
            windowsManager.ShowDialog(model, settings: WindowManagerSettings.DefaultShowDialogSettings);
        }

        #endregion
    }
}

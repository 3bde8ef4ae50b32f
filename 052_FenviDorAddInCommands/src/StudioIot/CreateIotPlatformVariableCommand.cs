/*
 * Menu command that opens the IoT platform variable view model, constructed with false, as a modal
 * dialog through Caliburn's window manager. Any exception during creation or display is swallowed.
 */
using System;
using Caliburn.Micro;
using FenviDor.Components.Parts.IOT.IotPlatformVariable;
using FenviDor.View;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioIot
{
    public class CreateIotPlatformVariableCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            try
            {
                IWindowManager windowManager = Caliburn.Micro.IoC.Get<IWindowManager>();
                var viewModel = new IotPlatformVariableViewModel(false);
                windowManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
             
            }
            catch (Exception)
            {
            }
        }
    }
}

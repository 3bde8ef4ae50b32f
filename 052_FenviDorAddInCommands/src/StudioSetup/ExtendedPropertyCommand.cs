/*
 * Menu command that asks the application service to open the HMI configuration view; the GUID
 * string that selects the view is parsed again on every run.
 */
using System;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;
using FenviDor.Project;

namespace FenviDor.AddIn.Commands.StudioSetup
{
    public class ExtendedPropertyCommand:AbstractMenuCommand
    {
        public override void Run()
        {
            Torvoto.Core.AppService.Invoke("OpenHMIConfigurationView", Guid.Parse("E6ABD005-B11E-405C-B9B2-CF26FC1AB847"));
        }
    }
}

/*
 * Menu command whose Run override has an empty body, so invoking it changes nothing.
 */
using ICSharpCode.Core;
using FenviDor.HMI;
using FenviDor.HMI.HMISetting;
using System.Windows;
using FenviDor.Project;
using FenviDor.Services.Fs;

namespace FenviDor.AddIn.Commands.StudioTools
{
    public class DownloadAllCommand : AbstractMenuCommand
    {
        public override void Run()
        {
        }
    }

}

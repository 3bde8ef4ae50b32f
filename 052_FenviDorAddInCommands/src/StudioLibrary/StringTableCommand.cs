/*
 * Opens the string table dialog of the current HMI project; nothing happens when no project is
 * open.
 */
using FenviDor.Hmi.Services;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioLibrary
{
    public class StringTableCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            if (HmiServices.ProjectService.CurrentProject != null)
            {
                HmiServices.ProjectService.CurrentProject?.Services.StringTableService.OpenStringTableDialog();
            }
        }
    }
}

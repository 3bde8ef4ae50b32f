/*
 * Menu command that hands the workbench's active view content to the
 * "HMI.HMIWindowInfoEditTabItem" service.
 */
using System.Windows.Forms;
using Torvoto.Core;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    /// <summary>
    /// 数据传送
    /// </summary>
    public class DataTransmissionCommand : ICSharpCode.Core.AbstractMenuCommand
    {
        public override void Run()
        {
            // The enum is cast to int, so the service gets DataTransfer's numeric value rather
            // than the enum type itself.
            AppService.Invoke("HMI.HMIWindowInfoEditTabItem",
                              WorkbenchSingleton.Workbench.ActiveViewContent,
                              (int)FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFunctionType.DataTransfer);
        }
    }
}

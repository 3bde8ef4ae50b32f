/*
 * A fixed project-tree node with a localized printer caption; a double-click opens the
 * communication settings on the Printer page.
 */
using Torvoto.Core;
using FenviDor.HMI.HMISetting;
using FenviDor.Services.Fs;
using ICSharpCode.Core;

namespace FenviDor.Project
{
    public class PrinterNode : ProjectTreeNode
    {
        public PrinterNode()
        {
            Name = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Project.PrinterNodeName}");
            IconKey = "Icon.FenviDor.Printer";
        }

        public override void DoubleClick()
        {
            base.DoubleClick();
            AppService.Invoke("HMI.OpenCommunicationSetting",CommunicationSettingType.Printer);
        }
    }
}

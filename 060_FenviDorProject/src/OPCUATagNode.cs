/*
 * OPC UA tag entry with a localized name and icon. A double click opens the current project's OPC
 * UA node manager, and the null-conditional call makes it do nothing when no project is open.
 */
namespace FenviDor.Project
{
	using ICSharpCode.Core;
	using Torvoto.Core;
    using FenviDor.Hmi.Services;

    public class OPCUATagNode : TreeNode
    {
        public OPCUATagNode()
        {
           
            ShowIcon = true;
            IconHeight = 16;
            IconWidth = 16;
            IconKey = "Icon.FenviDor.OPCUALib";
			Name = StringParser.Parse("${res:FenviDor.HMI.OPCUATag.OPCUANode}");
		}

		public override void DoubleClick()
    {
        base.DoubleClick();
        HmiServices.ProjectService.CurrentProject?.Services.OPCUANodeService.OpenOPCUANodeManager();
    }
    }
}

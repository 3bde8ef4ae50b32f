/*
 * Holds an HMI project subtree under a project tree node. BuildHMINode creates an HMINode from the
 * project info, builds that node's children, then attaches it. The HMINode property returns the
 * first child of that type.
 */
namespace FenviDor.Project
{
    using Torvoto.Core;
    using FenviDor.HMIWizard;

    public class FS1ProjectNode : ProjectTreeNode
    {
        public HMINode HMINode
        {
            get
            {
                return this.FirstChild<HMINode>();
            }
        }

        
        public void BuildHMINode(HMIProjectInfo hmiProjectInfo)
        {
            var node = new HMINode(hmiProjectInfo);
            node.BuildNodes();
            this.AddChild(node);
        }
    }
}

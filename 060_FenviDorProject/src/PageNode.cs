/*
 * A fixed project-tree node for pages. Its localized caption is set in the constructor and again
 * on UpdateName, and a double-click brings the components browser pad to the front.
 */
using System.Linq;
using Torvoto.Core;
using FenviDor.HMIWizard;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.Project
{
    public class PageNode : ProjectTreeNode
    {
        public PageNode()
        {
            IconKey = "Icon.FenviDor.Page";
            UpdateName();
        }

        public HMIProjectInfo HMIProjectInfo { private get; set; }

        public void BuildNodes()
        {
            
        }

        public override void DoubleClick()
        {
            base.DoubleClick();
            // First throws if the workbench has no pad registered with this class name.
            WorkbenchSingleton.Workbench.PadContentCollection.First(
                x => x.Class == "FenviDor.Components.ComponentsBrowserPad").BringPadToFront();
        }

        public override void UpdateName()
        {
            Name = StringParser.Parse("${res:FenviDor.Project.PageNodeName}");
        }
    }
}

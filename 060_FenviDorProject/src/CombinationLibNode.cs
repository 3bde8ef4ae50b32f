/*
 * Tree node with a localized name; double-clicking it runs the base handling, then brings the
 * combination browser pad to the front of the workbench.
 */
using System.Linq;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.Project
{
    public class CombinationLibNode : Torvoto.Core.TreeNode
    {
        public CombinationLibNode()
        {
            Name = StringParser.Parse("${res:FenviDor.Project.CombinationLibNodeName}");
        }

        public override void DoubleClick()
        {
            base.DoubleClick();
            // First throws InvalidOperationException if no registered pad has exactly this class
            // string.
            WorkbenchSingleton.Workbench.PadContentCollection
                .First(x => { return x.Class == "FenviDor.CombinationBrowser.CombinationBrowserPad"; })
                .BringPadToFront();
        }
    }
}

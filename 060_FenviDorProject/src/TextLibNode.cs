/*
 * Fixed project-tree node with a localized text library caption and a 16 by 16 icon; a
 * double-click calls the HMI.OpenTextLib application service.
 */
using Torvoto.Core;
using FenviDor.Services.Fs;
using ICSharpCode.Core;

namespace FenviDor.Project
{
    public class TextLibNode : TreeNode
    {
        public TextLibNode()
        {
            Name = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Project.TextLibNodeName}");
            ShowIcon = true;
            IconHeight = 16;
            IconWidth = 16;
            IconKey = "Icon.FenviDor.TextLib";
        }

        public override void DoubleClick()
        {
            base.DoubleClick();

            AppService.Invoke("HMI.OpenTextLib");
        }
    }
}

/*
 * Fixed project-tree node for the string table, with a localized caption and a 16 by 16 icon; a
 * double-click opens the string table dialog.
 */
using Torvoto.Core;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;
using ICSharpCode.Core;

namespace FenviDor.Project
{
    public class StringTableNode : TreeNode
    {
        public StringTableNode()
        {
            Name = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Project.StringTableNodeName}");
            ShowIcon = true;
            IconHeight = 16;
            IconWidth = 16;
            IconKey = "Icon.FenviDor.TextLib";
        }

        public override void DoubleClick()
        {
            base.DoubleClick();
            // Does nothing when no HMI project is loaded.
            HmiServices.ProjectService.CurrentProject?.Services.StringTableService.OpenStringTableDialog();
        }
    }
}

/*
 * A project tree node with a localized global settings name and its own icon, inheriting
 * FS1ProjectNode's HMI subtree support.
 */
namespace FenviDor.Project
{
	public class GobalSettingNode : FS1ProjectNode
	{
		public GobalSettingNode()
		{
			Name =  ICSharpCode.Core.StringParser.Parse("${res:FenviDor.ProjectBrower.GobalSettingName}");
			ShowIcon = true;
			IconKey = "Icon.FenviDor.GobalSetting";
		}
	}
}

/*
 * Tree entry for HMI settings. The localized name is set through UpdateName, and a double click
 * asks the application service to run HMI.OpenHMISetting.
 */
namespace FenviDor.Project
{
	using ICSharpCode.Core;
	using Torvoto;
	using Torvoto.Core;

	public class HMISettingNode : TreeNode
    {
		public HMISettingNode()
        {
           UpdateName();
           ShowIcon = true;
           IconHeight = 16;
           IconWidth = 16;
           IconKey = "Icon.FenviDor.HMISetting";

        }
		
		public override void DoubleClick()
        {
		    base.DoubleClick();
            AppService.Invoke("HMI.OpenHMISetting");
        }

	    /// <summary>
	    /// Rereads the localized resource on each call and replaces the name.
	    /// </summary>
	    public override void UpdateName()
	    {
		    Name = StringParser.Parse("${res:FenviDor.Project.HMISettingNodeName}");
	    }
    }
}

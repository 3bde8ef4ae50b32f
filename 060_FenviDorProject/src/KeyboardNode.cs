/*
 * Keyboard entry in the project tree with a localized name and keyboard icon. A double click opens
 * the communication settings on the keyboard page through the application service.
 */
namespace FenviDor.Project
{
	using FenviDor.HMI.HMISetting;
	using Torvoto.Core;
	using FenviDor.Services.Fs;

	public class KeyboardNode : ProjectTreeNode
    {
        public KeyboardNode()
        {
			Name = FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.Project.KeyboardName}");
			IconKey = "Icon.FenviDor.Keyboard";
        }

	    public override void DoubleClick()
        {
	        base.DoubleClick();
            AppService.Invoke("HMI.OpenCommunicationSetting", CommunicationSettingType.Keyboard);
        }
    }
}

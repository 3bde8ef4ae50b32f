/*
 * Places the HMI audio library in the project tree with a localized name and a 16-pixel icon. On
 * double-click it runs the base double-click handling and then hands off to the
 * "HMI.OpenHMIAudioLib" command.
 */
using Torvoto.Core;
using ICSharpCode.Core;

namespace FenviDor.Project
{
    /// <summary>
    /// 音频库节点
    /// </summary>
    public class AudioLibNode : TreeNode
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public AudioLibNode()
        {
            Name = string.Format("{0}", StringParser.Parse("${res:FenviDor.Project.AudioLibNodeName}"));
            ShowIcon = true;
            IconHeight = 16;
            IconWidth = 16;
            IconKey = "Icon.FenviDor.AudioLib";
        }

        /// <summary>
        /// 双击动作
        /// </summary>
        public override void DoubleClick()
        {
            base.DoubleClick();

            AppService.Invoke("HMI.OpenHMIAudioLib");
        }
    }
}

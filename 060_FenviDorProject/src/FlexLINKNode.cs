/*
 * Tree entry with a localized FlexLINK name and no icon settings of its own. Its double-click
 * opens the communication settings with the FlexLINK setting type.
 */
using Torvoto.Core;
using FenviDor.HMI.HMISetting;
using ICSharpCode.Core;

namespace FenviDor.Project
{
    public class FlexLINKNode : TreeNode
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public FlexLINKNode()
        {
            Name = string.Format("{0}",
                StringParser.Parse(@"${res:FenviDor.Project.FlexLINKNodeName}"));
        }

        /// <summary>
        /// 触发双击动作
        /// </summary>
        public override void DoubleClick()
        {
            base.DoubleClick();

            AppService.Invoke("HMI.OpenCommunicationSetting", CommunicationSettingType.FlexLINK);
        }
    }
}

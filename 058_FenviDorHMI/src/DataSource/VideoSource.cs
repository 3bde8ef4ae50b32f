/*
 * Looks up the current project's HMI model in the shared HMIConfigCollection and reports its USB
 * host and video counts. Both properties scan the collection on every read and return the value of
 * the first entry whose ID matches, or 0 when none does.
 */
using FenviDor.HMIWizard.Configurations;
using FenviDor.Project;

namespace FenviDor.HMI.DataSource
{
    public class VideoSource
    {
        public static int USBCount
        {
            get
            {
                //HMI配置信息
                foreach (var item in HMIConfigCollection.Instance)
                {
                    if (item.ID == FsProjectService.CurrentProject.HMIInfo.ID)
                    {
                        return item.USBHostCount;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// 视频个数
        /// </summary>
        public static int VideoCount
        {
            get
            {
                //HMI配置信息
                foreach (var item in HMIConfigCollection.Instance)
                {
                    if (item.ID == FsProjectService.CurrentProject.HMIInfo.ID)
                    {
                        return item.Video;
                    }
                }
                return 0;
            }
        }
    }
}

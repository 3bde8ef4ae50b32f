/*
 * Reads hardware facts for the current project's HMI model. Each property scans
 * HMIConfigCollection.Instance for the first configuration whose ID matches the project's
 * HMIInfo.ID. Nothing is cached, so every read scans again and reflects the project that is
 * current at that moment. Without a current project, or with no matching configuration, each
 * property returns 0.
 */
using FenviDor.HMIWizard.Configurations;
using FenviDor.Project;

namespace FenviDor.Components.DataSource
{
    public class VideoSource
    {
        /// <summary>
        /// Number of USB host ports. SwitchExtendedMemoryTypeCollection uses it to decide how many
        /// USB entries to offer.
        /// </summary>
        public static int USBCount
        {
            get
            {
                if (FsProjectService.CurrentProject == null)
                {
                    return 0;
                }
                foreach (var hmiConfig in HMIConfigCollection.Instance)
                {
                    if (hmiConfig.ID == FsProjectService.CurrentProject.HMIInfo.ID)
                    {
                        return hmiConfig.USBHostCount;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Number of video inputs the matching configuration reports.
        /// </summary>
        public static int VideoCount
        {
            get
            {
                if (FsProjectService.CurrentProject == null)
                {
                    return 0;
                }
                foreach (var hmiConfig in HMIConfigCollection.Instance)
                {
                    if (hmiConfig.ID == FsProjectService.CurrentProject.HMIInfo.ID)
                    {
                        return hmiConfig.Video;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// SD card presence shown as a count: 1 when the matching configuration has an SD card,
        /// otherwise 0.
        /// </summary>
        public static int SDCardCount
        {
            get
            {
                if (FsProjectService.CurrentProject == null)
                {
                    return 0;
                }
                foreach (var hmiConfig in HMIConfigCollection.Instance)
                {
                    if (hmiConfig.ID == FsProjectService.CurrentProject.HMIInfo.ID)
                    {
                        return hmiConfig.HasSDCard?1:0;
                    }
                }
                return 0;
            }
        }

    }
}

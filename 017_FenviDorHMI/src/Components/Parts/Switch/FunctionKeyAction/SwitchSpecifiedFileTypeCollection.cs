/*
 * Builds the list of storage locations a switch can choose for a specified file. The choices
 * depend on the hardware config whose ID matches the current project's HMI. UsbCount looks up that
 * config's USB host count. Fetch adds entries in this order: USB entries for one or two hosts, SD
 * when that config has a card, then HMI.
 */
using Csla;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Project;
using ICSharpCode.Core;

namespace FenviDor.Hmi.Components.Parts.Switch.FunctionKeyAction
{
    public class SwitchSpecifiedFileTypeCollection : NameValueListBase<SwitchSpecifiedFileType, string>
    {
        private SwitchSpecifiedFileTypeCollection()
        {
        }


        /// <summary>
        /// 创建新的SwitchSpecifiedFileTypeCollection对象。
        /// </summary>
        public static SwitchSpecifiedFileTypeCollection Fetch()
        {
            return DataPortal.Fetch<SwitchSpecifiedFileTypeCollection>();
        }

        void DataPortal_Fetch()
        {
            // For example, a count of 2 on a model with an SD card yields USB1, USB2, SD, HMI. A
            // count of 0 without a card yields only HMI.
            var count = UsbCount;
            switch (count)
            {
                // Counts other than 1 or 2, such as 0 or 3, add no USB entry.
                case 1:
                    Items.Add(new NameValuePair(SwitchSpecifiedFileType.USB1, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.USB1}")));
                    break;
                case 2:
                    Items.Add(new NameValuePair(SwitchSpecifiedFileType.USB1, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.USB1}")));
                    Items.Add(new NameValuePair(SwitchSpecifiedFileType.USB2, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.USB2}")));
                    break;
            }
            // SD is added only for a config whose ID equals the current project's HMI ID and that
            // reports HasSDCard.
            foreach (var config in HMIConfigCollection.Instance)
            {
                if (config.ID == FsProjectService.CurrentProject.HMIInfo.ID)
                {
                    if (config.HasSDCard)
                        Items.Add(new NameValuePair(SwitchSpecifiedFileType.SD, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.SD}")));
                }
            }
            // HMI is added unconditionally, so the list always has at least this entry, and it
            // always comes last.
            Items.Add(new NameValuePair(SwitchSpecifiedFileType.HMI, StringParser.Parse("${res:FenviDor.Components.Parts.VedioMediaPart.MediaFileSources.HMI}")));
        }

        /// <summary>
        /// Reads global project and config state on every access. Returns 0 when there is no
        /// current project or no config matches, otherwise the first matching config's
        /// USBHostCount.
        /// </summary>
        public static int UsbCount
        {
            get
            {
                if (FsProjectService.CurrentProject == null)
                    return 0;
                foreach (var config in HMIConfigCollection.Instance)
                {
                    if (config.ID == FsProjectService.CurrentProject.HMIInfo.ID)
                    {
                        return config.USBHostCount;
                    }
                }
                return 0;
            }
        }
    }
}

/*
 * A CSLA name/value list of the extended memory targets the project's HMI model offers. The USB
 * entries depend on VideoSource.USBCount, which matches the current project's HMI ID against the
 * HMI configuration collection. An SD entry is added when the matching configuration reports an SD
 * card. Each text is a localized resource string that StringParser resolves.
 */
using ICSharpCode.Core;
using Csla;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Project;

namespace FenviDor.Components.DataSource
{
    public class SwitchExtendedMemoryTypeCollection : NameValueListBase<SwitchExtendedMemoryType, string>
    {
        private SwitchExtendedMemoryTypeCollection()
        {
        }

        public static SwitchExtendedMemoryTypeCollection Fetch()
        {
            return DataPortal.Fetch<SwitchExtendedMemoryTypeCollection>();
        }

        private void DataPortal_Fetch()
        {
            // A count of 1 adds USB1 only and a count of 2 adds USB1 and USB2. Any other count,
            // including 0 when there is no project or no matching configuration, adds no USB
            // entries.
            switch (VideoSource.USBCount)
            {
                case 1:
                    Items.Add(new NameValuePair(SwitchExtendedMemoryType.USB1, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.USB1}")));
                    break;
                case 2:
                    Items.Add(new NameValuePair(SwitchExtendedMemoryType.USB1, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.USB1}")));
                    Items.Add(new NameValuePair(SwitchExtendedMemoryType.USB2, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.USB2}")));
                    break;
            }
            // The SD entry is added after the USB entries, so when there is one it always comes
            // last.
            foreach (var hmiConfig in HMIConfigCollection.Instance)
            {
                if (hmiConfig.ID == FsProjectService.CurrentProject.HMIInfo.ID)
                {
                    if (hmiConfig.HasSDCard)
                    {
                        Items.Add(new NameValuePair(SwitchExtendedMemoryType.SD, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.SD}")));
                    }
                }
            }
        }
    }
}

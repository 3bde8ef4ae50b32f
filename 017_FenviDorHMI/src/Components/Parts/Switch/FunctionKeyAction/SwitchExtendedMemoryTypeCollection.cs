/*
 * Builds the list of extended memory targets a function-key switch can use, based on the HMI model
 * of the currently open project. UsbCount finds the HMIConfigCollection entry whose ID matches the
 * project's HMI ID and returns its USB host count. DataPortal_Fetch adds one USB entry per host,
 * up to two, then adds an SD entry when the matching configuration reports an SD card. Callers
 * obtain the list only through Fetch, which runs DataPortal_Fetch via the CSLA data portal.
 */
using Csla;
using FenviDor.Project;
using ICSharpCode.Core;

namespace FenviDor.Hmi.Components.Parts.Switch.FunctionKeyAction
{
    public class SwitchExtendedMemoryTypeCollection: NameValueListBase<Components.Parts.SwitchPart.SwitchExtendedMemoryType, string>
    {
        #region Constructor

        private SwitchExtendedMemoryTypeCollection()
        {
            /* require use of factory method */
        }
        #endregion

        #region Factory Methods

        public static SwitchExtendedMemoryTypeCollection Fetch()
        {
            return DataPortal.Fetch<SwitchExtendedMemoryTypeCollection>();
        }
        #endregion

        #region Data Access Portal

        private void DataPortal_Fetch()
        {
            // Only counts of 1 and 2 add entries; a count of 0, or any count above 2 such as 3,
            // adds no USB entry at all.
            switch (UsbCount)
            {
                case 1:
                    Items.Add(new NameValuePair(Components.Parts.SwitchPart.SwitchExtendedMemoryType.USB1, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.USB1}")));
                    break;
                case 2:
                    Items.Add(new NameValuePair(Components.Parts.SwitchPart.SwitchExtendedMemoryType.USB1, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.USB1}")));
                    Items.Add(new NameValuePair(Components.Parts.SwitchPart.SwitchExtendedMemoryType.USB2, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.USB2}")));
                    break;
            }
            // The SD check runs independently of the USB count, so a model with no USB hosts but
            // an SD card yields a list holding only SD.
            foreach (var config in FenviDor.HMIWizard.Configurations.HMIConfigCollection.Instance)
            {
                if (config.ID == FsProjectService.CurrentProject.HMIInfo.ID)
                {
                    //判断当前型号的HMI是否包含SD卡功能，如果不包含则禁用SD卡选项
                    if (config.HasSDCard)
                    {
                        Items.Add(new NameValuePair(Components.Parts.SwitchPart.SwitchExtendedMemoryType.SD, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.SD}")));
                    }
                }
            }
            
        }
        #endregion 

        /// <summary>
        /// 获取指定型号的USB个数
        /// </summary>
        public static int UsbCount
        {
            get
            {
                // With no project open there is no HMI ID to match, so the count is 0 and the
                // fetch adds no USB entries.
                if (FsProjectService.CurrentProject == null) return 0;
                foreach (var config in FenviDor.HMIWizard.Configurations.HMIConfigCollection.Instance)
                {
                    if (config.ID == FsProjectService.CurrentProject.HMIInfo.ID)
                    {
                        return config.USBHostCount;
                    }
                }
                // A project whose HMI ID matches no configuration also reports 0 USB hosts.
                return 0;
            }
        }
    }
}

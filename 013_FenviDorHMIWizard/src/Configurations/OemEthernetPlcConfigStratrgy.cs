/*
 * Reads the OEM's PLC ordering from a per-OEM XML file at construction and exposes it as
 * TopmostPlc. For a non-OEM product, or when that file is absent, TopmostPlc stays null.
 */
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Utility;
using System;

namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// 表示一个 OEM 模式 下的<see cref="IEthernetPlcConfigStratrgy"/>
    /// </summary>
    public class OemEthernetPlcConfigStratrgy : IEthernetPlcConfigStratrgy
    {
        public string TopmostPlc { get; private set; }

        public OemEthernetPlcConfigStratrgy([NotNull] IProductInformation productInformation, [NotNull] IFileSystem fileSystem, ILoggingService loggingService)
        {
            if (productInformation == null) throw new ArgumentNullException(nameof(productInformation));
            if (fileSystem == null) throw new ArgumentNullException(nameof(fileSystem));

            if (productInformation.IsOem)
            {
                // The file name is the OEM name plus ".xml", inside the Custom folder of the
                // Ethernet link directory.
                var ocxXmlFile = PathManager.LinkEthernetDirectory.CombineDirectory("Custom").CombineFile(productInformation.OemName + ".xml");
                if (!fileSystem.FileExists(ocxXmlFile))
                {
                    loggingService.Debug("The ethernet oem config file is not exsits.");
                    return;
                }

                var dto = DataContractSerializerHelper.LoadDto<OemEthernetPlcConfigDto>(ocxXmlFile);
                TopmostPlc = dto.Topmost;
            }
        }
    }
}

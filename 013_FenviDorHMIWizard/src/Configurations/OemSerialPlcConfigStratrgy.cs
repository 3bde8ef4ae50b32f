/*
 * Reads an optional OEM-specific XML file and exposes its Topmost value as TopmostPlc. The
 * constructor does all the work. For an OEM product it builds Custom/<OemName>.xml under the
 * serial link directory. If that file is absent, it logs and stops. Otherwise it deserializes the
 * file into OemSerialPlcConfigDto and copies Topmost across. For a non-OEM product, or a missing
 * file, TopmostPlc stays null.
 */
using System.Runtime.Serialization;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor;
using FenviDor.Utility;

namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// DataContractSerializer only accepts a file whose root element name and namespace match this
    /// Name and Namespace, so the XML files must use them exactly.
    /// </summary>
    [DataContract(Name = "OemSerialPlcConfig", Namespace = "http://schemas.vendor.example/studio/serialplcconfig/oem")]
    public class OemSerialPlcConfigDto
    {
        /// <summary>
        /// EmitDefaultValue = false keeps a null Topmost out of written XML. When loading, a file
        /// without this element leaves Topmost null.
        /// </summary>
        [DataMember(Name = "Topmost", EmitDefaultValue = false)]
        public string Topmost { get; set; }
    }

    public class OemSerialPlcConfigStratrgy : ISerialPlcConfigStratrgy
    {
        /// <summary>
        /// 置顶的PLC，多个以“，”隔开。eg： 欧姆龙，西门子，松下
        /// </summary>
        public string TopmostPlc { get; private set; }

        public OemSerialPlcConfigStratrgy([NotNull]IProductInformation productInformation, [NotNull] IFileSystem fileSystem, ILoggingService loggingService)
        {
            if (productInformation == null)
            {
                throw new System.ArgumentNullException("productInformation");
            }

            if (fileSystem == null)
            {
                throw new System.ArgumentNullException("fileSystem");
            }

            if (productInformation.IsOem)
            {
                var directory = PathManager.LinkSerialDirectory.CombineDirectory("Custom");
                var fileName = directory.CombineFile(productInformation.OemName + ".xml");

                if (!fileSystem.FileExists(fileName))
                {
                    loggingService.Debug("The serial oem config file is not exsits.");
                    return;
                }

                var dto = DataContractSerializerHelper.LoadDto<OemSerialPlcConfigDto>(fileName);
                this.TopmostPlc = dto.Topmost;
            }
        }
    }
}

/*
 * Defines the data-contract shape of an exported alert-and-event configuration: a ValidCode string
 * plus lists of alert-and-event item DTOs and device core info DTOs.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Models.HMI;

namespace FenviDor.HMI.ImportExport.Models
{
    /// <summary>
    /// The contract Name differs from the class name, so serialized data uses
    /// AlertAndEventConfigInfo whatever the class is called.
    /// </summary>
    [DataContract(Namespace = ImportExportConfigDtosNamespace.DataContractNamespace, Name = "AlertAndEventConfigInfo")]
    public class AlertAndEventCfg{

        /// <summary>
        /// With EmitDefaultValue set to false, a null member is left out of the output instead of
        /// being written.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "ValidCode")]
        public string ValidCode { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "AlertAndEventItems")]
        public List<AlertAndEventItemDto> AlertAndEventItems { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "DeviceCoreInfos")]
        public List<DeviceCoreInfoDto> DeviceCoreInfos { get; set; }

    }
}

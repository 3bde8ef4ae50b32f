/*
 * Root object of the cfg file, holding the alarm-and-event item DTOs and the project's device core
 * infos; with EmitDefaultValue false, a null list is left out of the file.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Models.HMI;

namespace FenviDor.HMI.ImportExportNew
{
    [DataContract(Name = "AlertAndEventConfigInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class AlarmAndEventCfg
    {
        [DataMember(Name = "AlertAndEventItems", EmitDefaultValue = false)]
        public List<AlertAndEventItemDto> AlertAndEventItems { get; set; }

        [DataMember(Name = "DeviceCoreInfos", EmitDefaultValue = false)]
        public List<DeviceCoreInfoDto> DeviceCoreInfos { get; set; }
    }
}

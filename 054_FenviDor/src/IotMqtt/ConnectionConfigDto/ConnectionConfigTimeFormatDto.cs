/*
 * Groups a list of TimeFormatInfoDto entries under a Guid key as a data contract. A null list is
 * omitted, but an empty list is still written because it is not a default value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Models.HMI;

namespace FenviDor.IotMqtt.ConnectionConfigDto
{
    [DataContract(Namespace = "http://schemas.widgetworks.example/fs/model/1", Name = "ConnectionConfigTimeFormatDto")]
    [Serializable]
    public class ConnectionConfigTimeFormatDto
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid Id { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<TimeFormatInfoDto> TimeFormatInfoCollectionDtos { get; set; }
    }
}

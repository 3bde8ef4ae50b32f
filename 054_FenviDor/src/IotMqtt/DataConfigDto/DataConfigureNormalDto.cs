/*
 * Holds one data configuration's basic settings as a data contract: number, Guid key, connection
 * id and name, description, function type, push settings, tag and address monitoring. Defaults are
 * not written. DataConfigAttributeDatatDto creates one of these in its constructor as
 * ConfigNormal.
 */
using System;
using System.Runtime.Serialization;

using FenviDor.Hmi;
using FenviDor.IotMqtt.TypeDto;

namespace FenviDor.IotMqtt.DataConfigDto
{
    [DataContract(Namespace = "http://schemas.widgetworks.example/fs/model/1", Name = "DataConfigureNormalDto")]
    [Serializable]
    public class DataConfigureNormalDto
    {
        [DataMember(EmitDefaultValue = false)]
        public int No { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid Id { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int ConnId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ConnName { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public string ConfigDesc { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public FunctionTypeDto FunctionDto { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool PushStrategy { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public PushCycleTypeDto PushMethodDto { get; set; }

        /// <summary>
        /// PushCycleTime is a string with its unit in TimiUnitDto, so a cycle of 5 travels as the
        /// text "5" beside its unit; ConnectionConfigNormalDto carries the same pair.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string PushCycleTime { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public TimiUnitTypeDto TimiUnitDto { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int TagId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string TagName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public AddressMonitorInternalTypeDto AddressMonitorDto { get; set; }
    }
}

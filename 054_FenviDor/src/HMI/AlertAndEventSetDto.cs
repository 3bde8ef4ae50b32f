/*
 * Groups the global alert and event settings: history saving, printing, counters and display. Each
 * is a separate contract that may be null and is then omitted. Version, in Order 1, is written
 * after those four and left out when 0.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Hmi;
using FenviDor.Models.HMI;

namespace FenviDor.HMI
{

    [DataContract(Name = "AlertAndEventSet", Namespace = DataContractConstants.Namespace)]
    public class AlertAndEventSetDto
    {
        [DataMember(Name = "HisDataSaveSet", EmitDefaultValue = false)]
        public HistoryDataSaveInfoDto HisDataSaveSet { get; set; }


        [DataMember(Name = "EventPrintSet", EmitDefaultValue = false)]
        public AlertAndEventPrintSetDto EventPrintSet { get; set; }


        [DataMember(Name = "EventCounterSet", EmitDefaultValue = false)]
        public AlertAndEventCounterSetDto EventCounterSet { get; set; }


        [DataMember(Name = "EventDisplaySet", EmitDefaultValue = false)]
        public AlertAndEventDisplaySetDto EventDisplaySet { get; set; }

        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }
    }
}

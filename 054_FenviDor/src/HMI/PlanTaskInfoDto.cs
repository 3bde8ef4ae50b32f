/*
 * Serializable record holding a description, enable and start addresses, a mode, start and end
 * days and times, and two execute-info objects for the start and the end. Every member omits its
 * default value, so a null string or object, a false flag and zero days are absent from the output
 * and read back as those defaults.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Models.HMI;
using Name = FenviDor.Model.Name;

namespace FenviDor.HMI
{
    [DataContract(Name = "PlanTaskInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class PlanTaskInfoDto
    {
        [DataMember(Name = Name.Shared.Description, EmitDefaultValue = false)]
        public string Description { get; set; }

        [DataMember(Name = Name.PlanTaskInfo.IsEnableControl, EmitDefaultValue = false)]
        public bool IsEnableControl { get; set; }

        [DataMember(Name = Name.PlanTaskInfo.EnableAddress, EmitDefaultValue = false)]
        public AddressInfoDto EnableAddress { get; set; }

        [DataMember(Name = Name.PlanTaskInfo.StartAddress, EmitDefaultValue = false)]
        public AddressInfoDto StartAddress { get; set; }

        [DataMember(Name = Name.PlanTaskInfo.Model, EmitDefaultValue = false)]
        public PlanTaskModelTypeDto Model { get; set; }

        [DataMember(Name = Name.PlanTaskInfo.IsSetEndTime, EmitDefaultValue = false)]
        public bool IsSetEndTime { get; set; }

        /// <summary>
        /// StartDays and EndDays are bytes, limited to 0 to 255, and 0 is omitted.
        /// </summary>
        [DataMember(Name = Name.PlanTaskInfo.StartDays, EmitDefaultValue = false)]
        public byte StartDays { get; set; }

        [DataMember(Name = Name.PlanTaskInfo.EndDays, EmitDefaultValue = false)]
        public byte EndDays { get; set; }

        /// <summary>
        /// The DateTime default is DateTime.MinValue, which is omitted. An unset time and MinValue
        /// therefore cannot be told apart after a round trip.
        /// </summary>
        [DataMember(Name = Name.PlanTaskInfo.StartTime, EmitDefaultValue = false)]
        public DateTime StartTime { get; set; }

        [DataMember(Name = Name.PlanTaskInfo.EndTime, EmitDefaultValue = false)]
        public DateTime EndTime { get; set; }

        [DataMember(Name = Name.PlanTaskInfo.AtStartExcuteInfo, EmitDefaultValue = false)]
        public PlanTaskExcuteInfoDto AtStartExcuteInfo { get; set; }

        [DataMember(Name = Name.PlanTaskInfo.AtEndExcuteInfo, EmitDefaultValue = false)]
        public PlanTaskExcuteInfoDto AtEndExcuteInfo { get; set; }
    }
}

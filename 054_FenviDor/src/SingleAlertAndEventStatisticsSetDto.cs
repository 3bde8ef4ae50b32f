/*
 * Holds the statistics settings for a single alert or event: a master switch and three optional
 * features, trigger count, continued time and record clearing. Each feature is a switch paired
 * with an AddressInfoDto.
 */
using System.Runtime.Serialization;
using FenviDor.Models.HMI;

namespace FenviDor
{
    [DataContract(Name = "SingleAlertAndEventStatisticsSet", Namespace = DataContractConstants.Namespace)]
    public class SingleAlertAndEventStatisticsSetDto
    {
        [DataMember(Name = "UseSingleStatistic", EmitDefaultValue = false)]
        public bool UseSingleStatistic { get; set; }

        [DataMember(Name = "UseTriggerTimes", EmitDefaultValue = false)]
        public bool UseTriggerTimes { get; set; }

        /// <summary>
        /// A switch and its address are stored independently. An address may be present while its
        /// switch is false, and either is omitted when it holds its default.
        /// </summary>
        [DataMember(Name = "TriggerTimesAddress", EmitDefaultValue = false)]
        public AddressInfoDto TriggerTimesAddress { get; set; }

        [DataMember(Name = "UseContinuedTime", EmitDefaultValue = false)]
        public bool UseContinuedTime { get; set; }

        [DataMember(Name = "ContinuedTimeAddress", EmitDefaultValue = false)]
        public AddressInfoDto ContinuedTimeAddress { get; set; }

        [DataMember(Name = "IsClearRecords", EmitDefaultValue = false)]
        public bool IsClearRecords { get; set; }

        [DataMember(Name = "ClearRecordsAddress", EmitDefaultValue = false)]
        public AddressInfoDto ClearRecordsAddress { get; set; }
    }
}

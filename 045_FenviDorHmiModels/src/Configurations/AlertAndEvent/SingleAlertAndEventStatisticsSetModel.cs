/*
 * Holds alert and event statistics settings: a UseSingleStatistic flag plus three feature flags,
 * each paired with an optional address model. Load builds a model from a DTO, and Save builds a
 * fresh DTO from the model. Both copy each flag as it is but copy each address only when it is
 * present, so a missing address stays null through a round trip.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations.AlertAndEvent;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
    [Serializable]
    public class SingleAlertAndEventStatisticsSetModel : ModelBaseModel, ISingleAlertAndEventStatisticsSetModel
    {
        public bool UseSingleStatistic { get; set; }

        public bool UseTriggerTimes { get; set; }

        public AddressModel TriggerTimesAddress { get; set; }

        public bool UseContinuedTime { get; set; }

        public AddressModel ContinuedTimeAddress { get; set; }

        public bool IsClearRecords { get; set; }

        public AddressModel ClearRecordsAddress { get; set; }

        /// <summary>
        /// These explicit implementations hand out the same AddressModel instances as
        /// IWritableAddress. A caller using the interface therefore sees null wherever the model
        /// holds no address.
        /// </summary>
        IWritableAddress ISingleAlertAndEventStatisticsSetModel.TriggerTimesAddress { get { return TriggerTimesAddress; } }

        IWritableAddress ISingleAlertAndEventStatisticsSetModel.ContinuedTimeAddress { get { return ContinuedTimeAddress; } }

        IWritableAddress ISingleAlertAndEventStatisticsSetModel.ClearRecordsAddress { get { return ClearRecordsAddress; } }

        /// <summary>
        /// Rejects a null DTO, then fills a new model through LoadCore.
        /// </summary>
        [NotNull]
        public static SingleAlertAndEventStatisticsSetModel Load(SingleAlertAndEventStatisticsSetDto singleAlertAndEventStatisticsSetDto)
        {
            if (singleAlertAndEventStatisticsSetDto == null)
                throw new ArgumentNullException("singleAlertAndEventStatisticsSetDto");

            var result = new SingleAlertAndEventStatisticsSetModel();
            result.LoadCore(singleAlertAndEventStatisticsSetDto);
            return result;
        }

        /// <summary>
        /// Flags are copied whether or not the matching address exists, so a feature can be
        /// switched on with a null address. An address that is null in the DTO leaves the property
        /// at its default of null.
        /// </summary>
        private void LoadCore(SingleAlertAndEventStatisticsSetDto singleAlertAndEventStatisticsSetDto)
        {
            UseSingleStatistic = singleAlertAndEventStatisticsSetDto.UseSingleStatistic;

            UseTriggerTimes = singleAlertAndEventStatisticsSetDto.UseTriggerTimes;
            if(singleAlertAndEventStatisticsSetDto.TriggerTimesAddress != null)
                TriggerTimesAddress = AddressModel.Load(singleAlertAndEventStatisticsSetDto.TriggerTimesAddress);

            UseContinuedTime = singleAlertAndEventStatisticsSetDto.UseContinuedTime;
            if (singleAlertAndEventStatisticsSetDto.ContinuedTimeAddress != null)
                ContinuedTimeAddress = AddressModel.Load(singleAlertAndEventStatisticsSetDto.ContinuedTimeAddress);

            IsClearRecords = singleAlertAndEventStatisticsSetDto.IsClearRecords;
            if (singleAlertAndEventStatisticsSetDto.ClearRecordsAddress != null)
                ClearRecordsAddress = AddressModel.Load(singleAlertAndEventStatisticsSetDto.ClearRecordsAddress);
        }

        /// <summary>
        /// Always builds a new DTO, so nothing from an earlier save carries over. Each address is
        /// written into an AddressInfoDto through AddressModel.Save, which fills the target it is
        /// given. A null address model leaves that DTO field unset.
        /// </summary>
        public SingleAlertAndEventStatisticsSetDto Save()
        {
            var result = new SingleAlertAndEventStatisticsSetDto();

            result.UseSingleStatistic = UseSingleStatistic;

            result.UseTriggerTimes = UseTriggerTimes;
            if (TriggerTimesAddress != null)
            {
                // Allocates the target only when the new DTO has none, so any instance the DTO
                // constructor may already provide is reused.
                if (result.TriggerTimesAddress == null)
                    result.TriggerTimesAddress = new AddressInfoDto();
                TriggerTimesAddress.Save(result.TriggerTimesAddress);
            }

            result.UseContinuedTime = UseContinuedTime;
            if (ContinuedTimeAddress != null)
            {
                if (result.ContinuedTimeAddress == null)
                    result.ContinuedTimeAddress = new AddressInfoDto();
                ContinuedTimeAddress.Save(result.ContinuedTimeAddress);
            }

            result.IsClearRecords = IsClearRecords;
            if (ClearRecordsAddress != null)
            {
                if (result.ClearRecordsAddress == null)
                    result.ClearRecordsAddress = new AddressInfoDto();
                ClearRecordsAddress.Save(result.ClearRecordsAddress);
            }
            return result;
        }
    }
}

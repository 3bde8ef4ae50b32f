/*
 * Holds the editable alert-and-event counter settings and converts them to and from their DTO.
 * Loading first upgrades an older DTO in place, filling the fields that later versions added with
 * defaults, then copies every field into the model and marks it as version 5. Saving writes the
 * model back into an existing DTO. Addresses are stored as AddressModel and exposed through
 * explicit interface members as IWritableAddress, which is how the address provider, checker and
 * location manager read them.
 */
namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Address;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Configurations.AlertAndEvent;

    [Serializable]
    public class AlertAndEventCounterSetModel : ModelBaseModel, IAlertAndEventCounterSetModel
    {
        public bool IsReportCurEventCount { get; set; }

        public AddressModel CurEventCountAddress { get; set; }

        public bool IsReportAccEventCount { get; set; }

        public AddressModel AccEventCountAddress { get; set; }

        public bool IsClearAccEventCount { get; set; }

        public AddressModel ClearAccEventCountAddress { get; set; }

        public bool IsShowCurrentAlarmStatus { get; set; }

        public AddressModel CurrentAlarmStatusAddress { get; set; }

        /// <summary>
        /// LoadCore always sets this to 5, the newest layout it upgrades to, and Save writes it
        /// into the DTO unchanged; a model created with new keeps 0 until it is loaded.
        /// </summary>
        public int Version { get; set; }

        /// <summary>
        /// These explicit members return the same objects as the public properties, so a change
        /// made through either view is shared, and a null property reads as null here too.
        /// </summary>
        Hmi.Address.IWritableAddress IAlertAndEventCounterSetModel.CurEventCountAddress
        {
            get { return CurEventCountAddress; }
        }

        Hmi.Address.IWritableAddress IAlertAndEventCounterSetModel.AccEventCountAddress
        {
            get { return AccEventCountAddress; }
        }

        Hmi.Address.IWritableAddress IAlertAndEventCounterSetModel.ClearAccEventCountAddress
        {
            get { return ClearAccEventCountAddress; }
        }

        Hmi.Address.IWritableAddress IAlertAndEventCounterSetModel.CurrentAlarmStatusAddress
        {
            get { return CurrentAlarmStatusAddress; }
        }

        /// <summary>
        /// Only copied by Load and Save here; the provider and location manager visit every group
        /// set whatever this flag holds.
        /// </summary>
        public bool UseGroupStatistic { get; set; }
        /// <summary>
        /// Load never leaves this null, and Save reads it, so code assigning it must not set
        /// null.
        /// </summary>
        public List<GroupAlertAndEventCounterSetModel> GroupAlertAndEventCounterSets { get; set; }

        IEnumerable<IGroupAlertAndEventCounterSetModel> IAlertAndEventCounterSetModel.GroupAlertAndEventCounterSets
        {
            get { return GroupAlertAndEventCounterSets; }
        }

        /// <summary>
        /// Load always gives this a value, taken either from the DTO or from defaults.
        /// </summary>
        public SingleAlertAndEventStatisticsSetModel SingleAlertAndEventStatistics { get; set; }


        ISingleAlertAndEventStatisticsSetModel IAlertAndEventCounterSetModel.SingleAlertAndEventStatistics
        {
            get { return SingleAlertAndEventStatistics; }
        }

        [NotNull]
        public static AlertAndEventCounterSetModel Load(HMI.AlertAndEventCounterSetDto alertAndEventCounterSetDto)
        {
            if (alertAndEventCounterSetDto == null)
            {
                throw new ArgumentNullException("alertAndEventCounterSetDto");
            }
            var config = new AlertAndEventCounterSetModel();
            config.LoadCore(alertAndEventCounterSetDto);
            return config;
        }

        /// <summary>
        /// The version checks run before any copying and write into the caller's DTO, so loading
        /// changes that DTO. For example, a version-2 DTO gets the alarm-status flag turned off
        /// with a default bit address, UseGroupStatistic set to true with an empty group list, and
        /// a fresh statistics set with one bit address and two word addresses. Its
        /// clear-accumulated address keeps its type, because only versions below 2 are forced to
        /// Bit.
        /// </summary>
        private void LoadCore(HMI.AlertAndEventCounterSetDto alertAndEventCounterSetDto)
        {
            if (alertAndEventCounterSetDto.Version < 3)
            {
                alertAndEventCounterSetDto.IsShowCurrentAlarmStatus = false;
                alertAndEventCounterSetDto.CurrentAlarmStatusAddress = FenviDor.Models.HMI.AddressInfoDto.GetBitAddress();
            }
            if (alertAndEventCounterSetDto.Version < 4)
            {
                alertAndEventCounterSetDto.UseGroupStatistic = true;
                alertAndEventCounterSetDto.GroupAlertAndEventCounterSets = new List<HMI.GroupAlertAndEventCounterSetDto>();
            }
            if (alertAndEventCounterSetDto.Version < 5)
            {
                alertAndEventCounterSetDto.SingleAlertAndEventStatisticsSet = new FenviDor.SingleAlertAndEventStatisticsSetDto()
                                                                                  {
                                                                                      ClearRecordsAddress = FenviDor.Models.HMI.AddressInfoDto.GetBitAddress(),
                                                                                      ContinuedTimeAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                                                                                      TriggerTimesAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress()
                                                                                  };
            }

            IsReportCurEventCount = alertAndEventCounterSetDto.IsReportCurEventCount;
            // A null DTO address leaves the model property null, and Save likewise skips null
            // model addresses.
            if (alertAndEventCounterSetDto.CurEventCountAddress != null)
            {
                CurEventCountAddress = AddressModel.Load(alertAndEventCounterSetDto.CurEventCountAddress);
            }
            IsReportAccEventCount = alertAndEventCounterSetDto.IsReportAccEventCount;
            if (alertAndEventCounterSetDto.AccEventCountAddress != null)
            {
                AccEventCountAddress = AddressModel.Load(alertAndEventCounterSetDto.AccEventCountAddress);
            }
            IsClearAccEventCount = alertAndEventCounterSetDto.IsClearAccEventCount;
            if (alertAndEventCounterSetDto.ClearAccEventCountAddress != null)
            {
                ClearAccEventCountAddress = AddressModel.Load(alertAndEventCounterSetDto.ClearAccEventCountAddress);
                // Applied after loading, so a version 0 or 1 DTO always ends up with a Bit
                // clear-accumulated address, whatever type it recorded.
                if (alertAndEventCounterSetDto.Version < 2)
                {
                    ClearAccEventCountAddress.AddressType = Hmi.Address.AddressType.Bit;
                }
            }
            IsShowCurrentAlarmStatus = alertAndEventCounterSetDto.IsShowCurrentAlarmStatus;
            CurrentAlarmStatusAddress = AddressModel.Load(alertAndEventCounterSetDto.CurrentAlarmStatusAddress);

            UseGroupStatistic = alertAndEventCounterSetDto.UseGroupStatistic;
            // Null here can only come from a DTO of version 4 or later, since older ones were
            // given an empty list above; either way the model's list ends up non-null.
            if (alertAndEventCounterSetDto.GroupAlertAndEventCounterSets != null)
            {
                GroupAlertAndEventCounterSets = alertAndEventCounterSetDto.GroupAlertAndEventCounterSets.Select(GroupAlertAndEventCounterSetModel.Load).ToList();
            }
            else
            {
                GroupAlertAndEventCounterSets = new List<GroupAlertAndEventCounterSetModel>();
            }

            if (alertAndEventCounterSetDto.SingleAlertAndEventStatisticsSet != null)
            {
                SingleAlertAndEventStatistics = SingleAlertAndEventStatisticsSetModel.Load(alertAndEventCounterSetDto.SingleAlertAndEventStatisticsSet);
            }
            else
            {
                SingleAlertAndEventStatistics = new SingleAlertAndEventStatisticsSetModel()
                                                    {
                                                        ClearRecordsAddress = AddressModel.Load(FenviDor.Models.HMI.AddressInfoDto.GetBitAddress()),
                                                        ContinuedTimeAddress = AddressModel.Load(FenviDor.Models.HMI.AddressInfoDto.GetWordAddress()),
                                                        TriggerTimesAddress = AddressModel.Load(FenviDor.Models.HMI.AddressInfoDto.GetWordAddress())
                                                    };
            }
            // Set last, after every field is copied, so the model reports the newest layout even
            // when the source DTO was older.
            Version = 5;
        }

        /// <summary>
        /// Writes into an existing DTO rather than creating one, and throws ArgumentNullException
        /// on null.
        /// </summary>
        public void Save(HMI.AlertAndEventCounterSetDto alertAndEventCounterSetDto)
        {
            if (alertAndEventCounterSetDto == null)
            {
                throw new ArgumentNullException("alertAndEventCounterSetDto");
            }

            alertAndEventCounterSetDto.IsReportCurEventCount = IsReportCurEventCount;
            alertAndEventCounterSetDto.Version = Version;
            // Each address is saved into the DTO's existing address object when there is one,
            // creating it only when missing; a null model address leaves the DTO's address
            // untouched.
            if (CurEventCountAddress != null)
            {
                if (alertAndEventCounterSetDto.CurEventCountAddress == null)
                {
                    alertAndEventCounterSetDto.CurEventCountAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }
                CurEventCountAddress.Save(alertAndEventCounterSetDto.CurEventCountAddress);
            }
            alertAndEventCounterSetDto.IsReportAccEventCount = IsReportAccEventCount;
            if (AccEventCountAddress != null)
            {
                if (alertAndEventCounterSetDto.AccEventCountAddress == null)
                {
                    alertAndEventCounterSetDto.AccEventCountAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }
                AccEventCountAddress.Save(alertAndEventCounterSetDto.AccEventCountAddress);
            }
            alertAndEventCounterSetDto.IsClearAccEventCount = IsClearAccEventCount;
            if (ClearAccEventCountAddress != null)
            {
                if (alertAndEventCounterSetDto.ClearAccEventCountAddress == null)
                {
                    alertAndEventCounterSetDto.ClearAccEventCountAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }
                ClearAccEventCountAddress.Save(alertAndEventCounterSetDto.ClearAccEventCountAddress);
            }
            alertAndEventCounterSetDto.IsShowCurrentAlarmStatus = IsShowCurrentAlarmStatus;
            if (CurrentAlarmStatusAddress != null)
            {
                if (alertAndEventCounterSetDto.CurrentAlarmStatusAddress == null)
                {
                    alertAndEventCounterSetDto.CurrentAlarmStatusAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }
                CurrentAlarmStatusAddress.Save(alertAndEventCounterSetDto.CurrentAlarmStatusAddress);
            }
            // The flag and the list are written even with no groups, so the target matches
            // the model for both.
            alertAndEventCounterSetDto.UseGroupStatistic = UseGroupStatistic;
            // Unlike the addresses, the group list is rebuilt from scratch on every save.
            alertAndEventCounterSetDto.GroupAlertAndEventCounterSets = GroupAlertAndEventCounterSets.Select(t => t.Save()).ToList();

            // When the model's set is null, the DTO keeps whatever statistics set it already had.
            if (SingleAlertAndEventStatistics != null)
            {
                // The statistics set is replaced with a newly saved object, not updated in place.
                alertAndEventCounterSetDto.SingleAlertAndEventStatisticsSet = SingleAlertAndEventStatistics.Save();
            }
        }
    }
}

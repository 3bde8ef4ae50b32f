/*
 * Holds the alert-and-event configuration in memory and converts it to and from
 * AlertAndEventConfigInfoDto, which DataContractSerializerHelper reads from and writes to a file.
 * Loading builds a fresh model from a DTO and upgrades data from older format versions, while
 * saving always writes version 2. On load, items are not read from the DTO; the new list is passed
 * to AlertAndEventItemModelHelper instead. The explicit interface members expose the same item
 * list and global set through their interface types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto;
using Csla;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Configurations.AlertAndEvent;
using FenviDor.HMI;
using FenviDor.Models.HMI;
using FenviDor.Utility;

namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
    [Serializable]
    public class AlertAndEventConfigModel : ModelBaseModel, IAlertAndEventConfigModel
    {
        public string RelativeFileName
        {
            get { return @"HMI\System\AlertAndEventConfigInfo.cfg"; }
        }

        public List<AlertAndEventItemModel> AlertAndEventItems
        {
            get;
            set;
        }

        public AlertAndEventSetModel AlertAndEventGlobalSet
        {
            get;
            set;
        }

        public ImportExportType ImportExportType
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the concrete list, typed as a read-only sequence of interface items for callers
        /// such as the checker.
        /// </summary>
        IEnumerable<IAlertAndEventItemModel> IAlertAndEventConfigModel.AlertAndEventItems
        {
            get { return AlertAndEventItems; }
        }


        IAlertAndEventSetModel IAlertAndEventConfigModel.AlertAndEventGlobalSet
        {
            get { return AlertAndEventGlobalSet; }
        }

        [Torvoto.Annotations.NotNull]
        public static AlertAndEventConfigModel Load([Torvoto.Annotations.NotNull] FileName fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }

            return Load(DataContractSerializerHelper.LoadDto<AlertAndEventConfigInfoDto>((string)fileName));
        }

        [Torvoto.Annotations.NotNull]
        public static AlertAndEventConfigModel Load(AlertAndEventConfigInfoDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            var model = new AlertAndEventConfigModel();
            model.LoadCore(dto);
            return model;
        }

        private void LoadCore(AlertAndEventConfigInfoDto alertAndEventConfigInfoDto)
        {
            // Files below version 1 are treated as exports whatever they store, and the value is
            // written into the DTO so the conversion at the end picks it up.
            if (alertAndEventConfigInfoDto.Version < 1)
            {
                alertAndEventConfigInfoDto.ImportExportType = ImportExportTypeDto.Export;
            }

            // A new list is created on every load and handed to the helper; dto.AlertAndEventItems
            // is not read here.
            AlertAndEventItems = new List<AlertAndEventItemModel>();
            AlertAndEventItemModelHelper.LoadAlertAndEventItems(AlertAndEventItems);

            // Without a global set in the file, AlertAndEventGlobalSet stays null, and the
            // counter-set upgrade below is then skipped.
            if (alertAndEventConfigInfoDto.AlertAndEventGlobalSet != null)
            {
                AlertAndEventGlobalSet = AlertAndEventSetModel.Load(alertAndEventConfigInfoDto.AlertAndEventGlobalSet);
            }
            // Upgrade for files below version 2: each statistics address gets two words per item.
            // For example, 15 items give WordCount 30, set only when single statistics is on and
            // that option is enabled.
            if (alertAndEventConfigInfoDto.Version < 2 && AlertAndEventGlobalSet != null)
            {
                var itemsCount = AlertAndEventItems.Count * 2;

                var singleAlertAndEventStatisticsSetModel = AlertAndEventGlobalSet.EventCounterSet.SingleAlertAndEventStatistics;
                if (singleAlertAndEventStatisticsSetModel.UseSingleStatistic
                    && singleAlertAndEventStatisticsSetModel.UseTriggerTimes)
                {
                    singleAlertAndEventStatisticsSetModel.TriggerTimesAddress.WordCount = itemsCount;
                }
                if (singleAlertAndEventStatisticsSetModel.UseSingleStatistic
                    && singleAlertAndEventStatisticsSetModel.UseContinuedTime)
                {
                    singleAlertAndEventStatisticsSetModel.ContinuedTimeAddress.WordCount = itemsCount;
                }
            }
            // Runs after the version-1 fix so that a forced Export is what gets converted.
            ImportExportType = alertAndEventConfigInfoDto.ImportExportType.FromDto();
        }

        [Torvoto.Annotations.NotNull]
        public AlertAndEventConfigInfoDto Save()
        {
            AlertAndEventConfigInfoDto dto = new AlertAndEventConfigInfoDto();
            if (AlertAndEventItems != null)
            {
                // Items go through the helper and are then each serialized into the DTO's item
                // list.
                AlertAndEventItemModelHelper.SaveAlertAndEventItems(AlertAndEventItems);
                dto.AlertAndEventItems = (from t in AlertAndEventItems select t.Save()).ToList();
            }
            if (AlertAndEventGlobalSet != null)
            {
                // The set DTO is allocated here if it is null, because AlertAndEventSetModel.Save
                // fills an existing DTO rather than returning one.
                if (dto.AlertAndEventGlobalSet == null)
                {
                    dto.AlertAndEventGlobalSet = new AlertAndEventSetDto();
                }

                AlertAndEventGlobalSet.Save(dto.AlertAndEventGlobalSet);
            }

            dto.ImportExportType = ImportExportType.ToDto();

            // Always stamped as version 2, so reloading a saved file skips both upgrade steps in
            // LoadCore.
            dto.Version = 2;

            return dto;
        }

        /// <summary>
        /// Counterpart of Load(FileName), taking a plain string path and writing the DTO built by
        /// Save().
        /// </summary>
        public void Save(string fileName)
        {
            DataContractSerializerHelper.SaveDto(Save(), fileName);
        }
    }
}

/*
 * Aggregates the alarm-and-event configuration sections (history saving, printing, counters and
 * display) and loads or saves them together with AlertAndEventSetDto. Load hands each section
 * present in the DTO to that section's own Load, and applies one history-limit migration for DTOs
 * below version 1. Save pushes each non-null section into the DTO, creating any missing DTO
 * section first, and stamps version 1. The explicit interface properties expose the same objects
 * through their interface types.
 */
namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
    using System;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Configurations.AlertAndEvent;
    using FenviDor.HMI;
    using FenviDor.Models.HMI;
    using FenviDor.Hmi.Models;
    /// <summary>
    /// 报警事件配置模型：用于“报警事件配置”配置界面
    /// </summary>
    [Serializable]
    public class AlertAndEventSetModel : ModelBaseModel, IAlertAndEventSetModel
    {
        public HistoryDataSaveModel HisDataSaveSet { get; set; }

        public AlertAndEventPrintSetModel EventPrintSet { get; set; }

        public AlertAndEventCounterSetModel EventCounterSet { get; set; }

        public AlertAndEventDisplaySetModel EventDisplaySet { get; set; }

        IHistoryDataSaveModel IAlertAndEventSetModel.HisDataSaveSet
        {
            get
            {
                return this.HisDataSaveSet;
            }
        }

        IAlertAndEventCounterSetModel IAlertAndEventSetModel.EventCounterSet
        {
            get
            {
                return this.EventCounterSet;
            }
        }

        IAlertAndEventPrintSetModel IAlertAndEventSetModel.EventPrintSet
        {
            get
            {
                return this.EventPrintSet;
            }
        }


        IAlertAndEventDisplaySetModel IAlertAndEventSetModel.EventDisplaySet
        {
            get { return this.EventDisplaySet; }
        }
        /// <summary>
        /// 根据Dto加载
        /// </summary>
        /// <param name="alertAndEventSetDto"></param>
        /// <returns></returns>
        [NotNull]
        public static AlertAndEventSetModel Load(AlertAndEventSetDto alertAndEventSetDto)
        {
            if (alertAndEventSetDto == null) throw new ArgumentNullException("alertAndEventSetDto");
            var alertAndEventSetModel = new AlertAndEventSetModel();
            alertAndEventSetModel.LoadCore(alertAndEventSetDto);
            return alertAndEventSetModel;
        }

        private void LoadCore(AlertAndEventSetDto alertAndEventSetDto)
        {
            // A null history section in the DTO leaves HisDataSaveSet null. The print and counter
            // sections behave the same way, while the display section always ends up non-null.
            if (alertAndEventSetDto.HisDataSaveSet != null)
            {
                this.HisDataSaveSet = HistoryDataSaveModel.Load(alertAndEventSetDto.HisDataSaveSet);

                // Before version 1, a history limit of All becomes an item-count limit of 10000;
                // other limit types are left untouched. Example: a version 0 DTO with limit All
                // loads as Items with MaxItems 10000. After Save stamps version 1, loading that
                // DTO again keeps whatever limit was saved.
                if (alertAndEventSetDto.Version < 1)
                {
                    if (this.HisDataSaveSet.HistoryDataSaveLimitType == HistoryDataSaveLimitType.All)
                    {
                        this.HisDataSaveSet.HistoryDataSaveLimitType = HistoryDataSaveLimitType.Items;
                        this.HisDataSaveSet.MaxItems = 10000;
                    }
                }
            }
            if (alertAndEventSetDto.EventPrintSet != null)
            {
                this.EventPrintSet = AlertAndEventPrintSetModel.Load(alertAndEventSetDto.EventPrintSet);
            }
            if (alertAndEventSetDto.EventCounterSet != null)
            {
                this.EventCounterSet = AlertAndEventCounterSetModel.Load(alertAndEventSetDto.EventCounterSet);
            }
            // Unlike the other sections, a missing display section is replaced by a newly
            // constructed model, so EventDisplaySet is never null after Load.
            if (alertAndEventSetDto.EventDisplaySet != null)
            {
                this.EventDisplaySet = AlertAndEventDisplaySetModel.Load(alertAndEventSetDto.EventDisplaySet);
            }
            else
            {
                this.EventDisplaySet = new AlertAndEventDisplaySetModel();
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="alertAndEventSetDto"></param>
        public void Save(AlertAndEventSetDto alertAndEventSetDto)
        {
            if (alertAndEventSetDto == null) throw new ArgumentNullException("alertAndEventSetDto");

            // A null model section is skipped, which leaves the DTO's existing section as it is. A
            // present section is saved into the DTO's section, which is created first if the DTO
            // lacks one. Every section below repeats this pattern.
            if (this.HisDataSaveSet != null)
            {
                if (alertAndEventSetDto.HisDataSaveSet == null)
                {
                    alertAndEventSetDto.HisDataSaveSet = new HistoryDataSaveInfoDto();
                }
                this.HisDataSaveSet.Save(alertAndEventSetDto.HisDataSaveSet);
            }

            if (this.EventPrintSet != null)
            {
                if (alertAndEventSetDto.EventPrintSet == null)
                {
                    alertAndEventSetDto.EventPrintSet = new AlertAndEventPrintSetDto();
                }
                this.EventPrintSet.Save(alertAndEventSetDto.EventPrintSet);
            }

            if (this.EventCounterSet != null)
            {
                if (alertAndEventSetDto.EventCounterSet == null)
                {
                    alertAndEventSetDto.EventCounterSet = new AlertAndEventCounterSetDto();
                }
                this.EventCounterSet.Save(alertAndEventSetDto.EventCounterSet);
            }
            if (this.EventDisplaySet != null)
            {
                if (alertAndEventSetDto.EventDisplaySet == null)
                {
                    alertAndEventSetDto.EventDisplaySet = new AlertAndEventDisplaySetDto();
                }
                this.EventDisplaySet.Save(alertAndEventSetDto.EventDisplaySet);
            }
            // Version 1 marks the DTO as migrated, so a later Load keeps an All history limit as
            // saved.
            alertAndEventSetDto.Version = 1;
        }
    }
}

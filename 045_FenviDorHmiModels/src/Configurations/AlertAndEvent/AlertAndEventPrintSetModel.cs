/*
 * Holds the alarm print settings edited in the configuration UI and converts them to and from
 * AlertAndEventPrintSetDto. Load builds a model from a DTO, first upgrading DTOs below version 1
 * with default state texts and a fixed display language. Save writes the model back into a
 * caller-supplied DTO and stamps version 1, so a saved DTO skips that upgrade on the next Load.
 * Enum-typed settings pass through FromDto and ToDto conversions in each direction.
 */
namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
    using System;
    using System.Collections.Generic;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Configurations;
    using FenviDor.Hmi.Configurations.AlertAndEvent;
    using FenviDor.HMI;
    using System.Windows;
    using FenviDor.Services.Fs;
    using FenviDor.Hmi.Models;
    using FenviDor.Hmi;
    /// <summary>
    /// 报警打印设置模型：用于“报警打印设置”配置界面
    /// </summary>
    [Serializable]
    public class AlertAndEventPrintSetModel : ModelBaseModel, IAlertAndEventPrintSetModel
    {

        public bool IsPrintSerial { get; set; }

        public bool IsPrintTime { get; set; }

        public TimeFormatType TimeFormat { get; set; }

        public bool IsPrintDate { get; set; }

        public DateFormatType DateFormat { get; set; }

        public int Version { get; set; }

        /// <summary>
        /// The three state-text dictionaries are keyed by the same int values as this language
        /// setting. A DTO upgraded from before version 1 gets 1 here, with each default text stored
        /// under key 1.
        /// </summary>
        public int DisplayLanguage { get; set; }

        public Guid AlarmStateConfirmTextId { get; set; }

        public Dictionary<int, string> AlarmStateConfirmText { get; set; }

        public Guid AlarmStateTriggerTextId { get; set; }

        public Dictionary<int, string> AlarmStateTriggerText { get; set; }

        public Guid AlarmStateResumeTextId { get; set; }

        public Dictionary<int, string> AlarmStateResumeText { get; set; }

        /// <summary>
        /// Together with IsAutoPrint, this decides whether AlertAndEventPrintSetChecker validates
        /// the three text IDs.
        /// </summary>
        public bool IsUseTextLib { get; set; }

        public bool IsContentAutoWrap { get; set; }

        public DateSeparatorType DateSeparator { get; set; }

        public bool IsPrintByCharacter { get; set; }

        public bool IsAutoPrint { get; set; }

        /// <summary>
        /// 根据Dto加载PrintSetModel
        /// </summary>
        /// <param name="alertAndEventPrintSetDto"></param>
        /// <returns></returns>
        [NotNull]
        public static AlertAndEventPrintSetModel Load(AlertAndEventPrintSetDto alertAndEventPrintSetDto)
        {
            if (alertAndEventPrintSetDto == null) throw new ArgumentNullException("alertAndEventPrintSetDto");
            var alertAndEventPrintSetModel = new AlertAndEventPrintSetModel();
            alertAndEventPrintSetModel.LoadCore(alertAndEventPrintSetDto);
            return alertAndEventPrintSetModel;
        }

        private void LoadCore(AlertAndEventPrintSetDto alertAndEventPrintSetDto)
        {
            // Migration for DTOs below version 1. Each null state-text dictionary is replaced by a
            // one-entry dictionary holding the StringParser.Parse result for a resource reference
            // under key 1. Existing dictionaries are kept, and DisplayLanguage is forced to 1
            // either way. These writes go into the caller's DTO, so loading changes the DTO
            // itself. Example: a version 0 DTO with a null trigger text and DisplayLanguage 3
            // comes out with a trigger text of {1: parsed text} and DisplayLanguage 1.
            if (alertAndEventPrintSetDto.Version < 1)
            {
                if (alertAndEventPrintSetDto.AlarmStateConfirmText == null)
                {
                    alertAndEventPrintSetDto.AlarmStateConfirmText = new Dictionary<int, string>
                        {
                            {
                                1,
                                StringParser.Parse("${res:HMI_Parts_AlertAndEventConfirmedText}")
                            }
                        };
                }
                if (alertAndEventPrintSetDto.AlarmStateTriggerText == null)
                {
                    alertAndEventPrintSetDto.AlarmStateTriggerText = new Dictionary<int, string>
                        {
                            {
                                1,
                                StringParser.Parse("${res:触发}")
                            }
                        };
                }
                if (alertAndEventPrintSetDto.AlarmStateResumeText == null)
                {
                    alertAndEventPrintSetDto.AlarmStateResumeText = new Dictionary<int, string>
                        {
                            {
                                1,
                                StringParser.Parse("${res:恢复}")
                            }
                        };
                }
                alertAndEventPrintSetDto.DisplayLanguage = 1;
            }

            this.IsPrintSerial = alertAndEventPrintSetDto.IsPrintSerial;

            this.IsPrintTime = alertAndEventPrintSetDto.IsPrintTime;

            // FromDto maps the DTO enum to the model's type; DateFormat and DateSeparator below
            // follow the same pattern.
            this.TimeFormat = alertAndEventPrintSetDto.TimeFormat.FromDto();

            this.IsPrintDate = alertAndEventPrintSetDto.IsPrintDate;

            this.DateFormat = alertAndEventPrintSetDto.DateFormat.FromDto();

            // The dictionaries are assigned by reference, so the model and the DTO share the same
            // instances after loading, until Save puts copies into the DTO.
            this.AlarmStateConfirmText = alertAndEventPrintSetDto.AlarmStateConfirmText;
            this.AlarmStateConfirmTextId = alertAndEventPrintSetDto.AlarmStateConfirmTextId;
            this.AlarmStateResumeText = alertAndEventPrintSetDto.AlarmStateResumeText;
            this.AlarmStateResumeTextId = alertAndEventPrintSetDto.AlarmStateResumeTextId;
            this.AlarmStateTriggerText = alertAndEventPrintSetDto.AlarmStateTriggerText;
            this.AlarmStateTriggerTextId = alertAndEventPrintSetDto.AlarmStateTriggerTextId;
            this.DisplayLanguage = alertAndEventPrintSetDto.DisplayLanguage;

            this.IsUseTextLib = alertAndEventPrintSetDto.IsUseTextLib;
            this.IsContentAutoWrap = alertAndEventPrintSetDto.IsContentAutoWrap;
            this.DateSeparator = alertAndEventPrintSetDto.DateSeparator.FromDto();

            this.IsPrintByCharacter = alertAndEventPrintSetDto.IsPrintByCharacter;
            this.IsAutoPrint = alertAndEventPrintSetDto.IsAutoPrint;
        }

        /// <summary>
        /// 保存PrintSetModel
        /// </summary>
        /// <param name="alertAndEventPrintSetDto"></param>
        public void Save(AlertAndEventPrintSetDto alertAndEventPrintSetDto)
        {
            if (alertAndEventPrintSetDto == null) throw new ArgumentNullException("alertAndEventPrintSetDto");
            alertAndEventPrintSetDto.IsPrintSerial = this.IsPrintSerial;

            alertAndEventPrintSetDto.IsPrintTime = this.IsPrintTime;

            // ToDto converts each enum back, the inverse of the FromDto calls in LoadCore.
            alertAndEventPrintSetDto.TimeFormat = this.TimeFormat.ToDto();

            alertAndEventPrintSetDto.IsPrintDate = this.IsPrintDate;

            alertAndEventPrintSetDto.DateFormat = this.DateFormat.ToDto();

            // Each text dictionary is copied into a new Dictionary, so later edits to the model do
            // not reach the DTO. A null model dictionary leaves whatever the DTO already holds for
            // that text.
            if (this.AlarmStateConfirmText != null)
                alertAndEventPrintSetDto.AlarmStateConfirmText = new Dictionary<int, string>(this.AlarmStateConfirmText);
            alertAndEventPrintSetDto.AlarmStateConfirmTextId = this.AlarmStateConfirmTextId;
            if (this.AlarmStateResumeText != null)
                alertAndEventPrintSetDto.AlarmStateResumeText = new Dictionary<int, string>(this.AlarmStateResumeText);
            alertAndEventPrintSetDto.AlarmStateResumeTextId = this.AlarmStateResumeTextId;
            if (this.AlarmStateTriggerText != null)
                alertAndEventPrintSetDto.AlarmStateTriggerText = new Dictionary<int, string>(this.AlarmStateTriggerText);
            alertAndEventPrintSetDto.AlarmStateTriggerTextId = this.AlarmStateTriggerTextId;
            alertAndEventPrintSetDto.DisplayLanguage = this.DisplayLanguage;

            alertAndEventPrintSetDto.IsUseTextLib = this.IsUseTextLib;
            alertAndEventPrintSetDto.IsContentAutoWrap = this.IsContentAutoWrap;
            alertAndEventPrintSetDto.DateSeparator = this.DateSeparator.ToDto();

            alertAndEventPrintSetDto.IsPrintByCharacter = this.IsPrintByCharacter;
            alertAndEventPrintSetDto.IsAutoPrint = this.IsAutoPrint;

            //版本，方便后续扩展
            alertAndEventPrintSetDto.Version = 1;
        }
    }
}

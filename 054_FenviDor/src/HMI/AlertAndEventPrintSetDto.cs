/*
 * Holds how alert and event records are printed. It covers which fields appear (serial, time,
 * date) and their formats, a display language, and the texts for the confirm, trigger and resume
 * states. It also holds switches for wrapping, per-character printing and automatic printing. Each
 * state text has both a text library Guid and a dictionary of custom strings, while IsUseTextLib
 * is a separate bool; nothing here chooses between them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Components.Parts.HelpToolsPart;

namespace FenviDor.HMI
{


    /// <summary>
    /// Null, false, 0 and Guid.Empty are omitted on write, so an absent element reads back as that
    /// default.
    /// </summary>
    [DataContract(Name = "AlertAndEventPrintSet", Namespace = DataContractConstants.Namespace)]
    public class AlertAndEventPrintSetDto
    {
        [DataMember(Name = "IsPrintSerial", EmitDefaultValue = false)]
        public bool IsPrintSerial { get; set; }


        [DataMember(Name = "IsPrintTime", EmitDefaultValue = false)]
        public bool IsPrintTime { get; set; }

        /// <summary>
        /// TimeFormat is stored even when IsPrintTime is false, unless it is the enum's zero value.
        /// </summary>
        [DataMember(Name = "TimeFormat", EmitDefaultValue = false)]
        public TimeFormatTypeDto TimeFormat { get; set; }


        [DataMember(Name = "IsPrintDate", EmitDefaultValue = false)]
        public bool IsPrintDate { get; set; }

        /// <summary>
        /// DateFormat is stored independently of IsPrintDate in the same way.
        /// </summary>
        [DataMember(Name = "DateFormat", EmitDefaultValue = false)]
        public DateFormatTypeDto DateFormat { get; set; }

        /// <summary>
        /// Version and every member below share Order 1 and are written after the five unordered
        /// members, sorted by name. Each Dictionary&lt;int, string&gt; is written as a list of
        /// key/value entries. An empty dictionary is still written, because only null counts as its
        /// default.
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }

        /// <summary>
        /// 显示语言
        /// </summary>
        [DataMember(Name = "DisplayLanguage", EmitDefaultValue = false, Order = 1)]
        public int DisplayLanguage { get; set; }

        /// <summary>
        /// 报警确认状态文本Id
        /// </summary>
        [DataMember(Name = "AlarmStateConfirmTextId", EmitDefaultValue = false, Order = 1)]
        public Guid AlarmStateConfirmTextId { get; set; }

        /// <summary>
        /// 报警确认状态文本（文本自定义）
        /// </summary>
        [DataMember(Name = "AlarmStateConfirmText", EmitDefaultValue = false, Order = 1)]
        public Dictionary<int, string> AlarmStateConfirmText { get; set; }

        /// <summary>
        /// 报警触发状态文本Id
        /// </summary>
        [DataMember(Name = "AlarmStateTriggerTextId", EmitDefaultValue = false, Order = 1)]
        public Guid AlarmStateTriggerTextId { get; set; }

        /// <summary>
        /// 报警触发状态文本内容（文本自定义）
        /// </summary>
        [DataMember(Name = "AlarmStateTriggerText", EmitDefaultValue = false, Order = 1)]
        public Dictionary<int, string> AlarmStateTriggerText { get; set; }

        /// <summary>
        /// 报警解除状态文本Id
        /// </summary>
        [DataMember(Name = "AlarmStateResumeTextId", EmitDefaultValue = false, Order = 1)]
        public Guid AlarmStateResumeTextId { get; set; }

        /// <summary>
        /// 报警解除状态文本内容（文本自定义）
        /// </summary>
        [DataMember(Name = "AlarmStateResumeText", EmitDefaultValue = false, Order = 1)]
        public Dictionary<int, string> AlarmStateResumeText { get; set; }

        /// <summary>
        /// 是否全局使用文本库文本
        /// </summary>
        [DataMember(Name = "IsUseTextLib", EmitDefaultValue = false, Order = 1)]
        public bool IsUseTextLib { get; set; }

        /// <summary>
        /// 是否启动报警/事件内容自动换行
        /// </summary>
        [DataMember(Name = "IsContentAutoWrap", EmitDefaultValue = false, Order = 1)]
        public bool IsContentAutoWrap { get; set; }

        /// <summary>
        /// 日期分隔符
        /// </summary>
        [DataMember(Name = "DateSeparator", EmitDefaultValue = false, Order = 1)]
        public DateSeparatorDto DateSeparator { get; set; }

        /// <summary>
        /// 逐字打印
        /// </summary>
        [DataMember(Name = "IsPrintByCharacter", EmitDefaultValue = false, Order = 1)]
        public bool IsPrintByCharacter { get; set; }

        /// <summary>
        /// 是否可自动打印
        /// </summary>
        [DataMember(Name = "IsAutoPrint", EmitDefaultValue = false, Order = 1)]
        public bool IsAutoPrint { get; set; }
    }
}

/*
 * Holds the counter and statistics settings for alerts and events: for each count it can report, a
 * bool switch next to the address it uses, plus optional per-group statistics and one global
 * statistics object. Members are written in Order groups: unordered members first, then Orders 1
 * through 4, each group sorted by name. A new member added without an Order would therefore land
 * in the first group.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Models.HMI;

namespace FenviDor.HMI
{


    /// <summary>
    /// EmitDefaultValue is false throughout, so a switch left false or an address left null is
    /// simply absent from the written data.
    /// </summary>
    [DataContract(Name = "AlertAndEventCounterSet", Namespace = DataContractConstants.Namespace)]
    public class AlertAndEventCounterSetDto
    {
        [DataMember(Name = "IsReportCurEventCount", EmitDefaultValue = false)]
        public bool IsReportCurEventCount { get; set; }

        [DataMember(Name = "CurEventCountAddress", EmitDefaultValue = false)]
        public AddressInfoDto CurEventCountAddress { get; set; }


        [DataMember(Name = "IsReportAccEventCount", EmitDefaultValue = false)]
        public bool IsReportAccEventCount { get; set; }


        [DataMember(Name = "AccEventCountAddress", EmitDefaultValue = false)]
        public AddressInfoDto AccEventCountAddress { get; set; }


        [DataMember(Name = "IsClearAccEventCount", EmitDefaultValue = false)]
        public bool IsClearAccEventCount { get; set; }


        [DataMember(Name = "ClearAccEventCountAddress", EmitDefaultValue = false)]
        public AddressInfoDto ClearAccEventCountAddress { get; set; }


        /// <summary>
        /// Version is alone in Order 1, so it is written after the six unordered members and before
        /// the Order 2 status members.
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }

        #region  add for statistics

        /// <summary>
        /// 是否显示当前报警状态
        /// </summary>
        [DataMember(Name = "IsShowCurrentAlarmStatus", EmitDefaultValue = false, Order = 2)]
        public bool IsShowCurrentAlarmStatus { get; set; }


        /// <summary>
        /// 当前报警状态地址
        /// </summary>
        [DataMember(Name = "CurrentAlarmStatusAddress", EmitDefaultValue = false, Order = 2)]
        public AddressInfoDto CurrentAlarmStatusAddress { get; set; }

        /// <summary>
        /// 是否使用分组统计
        /// </summary>
        [DataMember(Name = "UseGroupStatistic", EmitDefaultValue = false, Order = 3)]
        public bool UseGroupStatistic { get; set; }

        /// <summary>
        /// 组统计集合
        /// </summary>
        [DataMember(Name = "GroupAlertAndEventCounterSets", EmitDefaultValue = false, Order = 3)]
        public List<GroupAlertAndEventCounterSetDto> GroupAlertAndEventCounterSets { get; set; }


        /// <summary>
        /// 全局统计集合
        /// </summary>
        [DataMember(Name = "SingleAlertAndEventStatisticsSet", EmitDefaultValue = false, Order = 4)]
        public SingleAlertAndEventStatisticsSetDto SingleAlertAndEventStatisticsSet { get; set; }
        #endregion
    }
}

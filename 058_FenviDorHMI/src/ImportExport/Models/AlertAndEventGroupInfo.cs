/*
 * Holds one alert-and-event group row: Id and Sn as in the sibling row classes, a group number and
 * an urgency level, each tagged with a ResourceKey.
 */
using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.HMI.ImportExport.Models
{
    /// <summary>
    /// GroupId and Sn are non-nullable ints, so a row built without them carries 0; UrgencyLevel is
    /// kept as a string, not a number.
    /// </summary>
    public class AlertAndEventGroupInfo : IModuleBaseInfo{
        /// <summary>
        /// ID
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_Id)]
        public string Id { get; set; }


        /// <summary>
        /// 序号
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_Sn)]
        public int Sn { get; set; }

        /// <summary>
        /// 分组号
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_GroupId)]
        public int GroupId { get; set; }

        /// <summary>
        /// 等级
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_UrgencyLevel)]
        public string UrgencyLevel { get; set; }
    }
}

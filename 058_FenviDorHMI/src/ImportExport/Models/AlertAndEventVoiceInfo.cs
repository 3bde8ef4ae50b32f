/*
 * Holds one alert-and-event sound row: Id, Sn, a buzzer flag, a time-out flag and a duration, each
 * tagged with a ResourceKey.
 */
using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.HMI.ImportExport.Models
{
    /// <summary>
    /// IsBuzzer uses a literal key string instead of an HMIConfigurationResKeys constant. The two
    /// flags are strings, and Duration is a non-nullable int, so it is 0 when never set.
    /// </summary>
    public class AlertAndEventVoiceInfo : IModuleBaseInfo{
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
        /// 报警声
        /// </summary>
        [ResourceKey("FenviDor.HMI.AlertAndEventItemView_TriggerBuzzer")]
        public string IsBuzzer { get; set; }


        /// <summary>
        /// 超时自动关闭
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_IsBuzzerTimeOut)]
        public string IsOverTime { get; set; }


        /// <summary>
        /// 报警时间
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_BuzzerTimeOut)]
        public int Duration { get; set; }
    }
}

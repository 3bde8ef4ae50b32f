/*
 * Holds one alert-and-event text row as plain auto-properties with no logic of its own: Id, Sn and
 * eight text strings, one per numbered language slot, each tagged with a ResourceKey.
 */
using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.HMI.ImportExport.Models
{
    /// <summary>
    /// Letters map to numbered keys in order: LanguageTextA uses Lang1 and LanguageTextB uses
    /// Lang2, up to LanguageTextH with Lang8. Adding a ninth slot would therefore need both a new
    /// property and a new key. All eight texts are plain strings and may be null, while Sn is a
    /// non-nullable int that reads as 0 when never set.
    /// </summary>
    public class AlertAndEventWordAndRecordInfo : IModuleBaseInfo{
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
        /// 文本1
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_Lang1)]
        public string LanguageTextA { get; set; }

        /// <summary>
        /// 文本2
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_Lang2)]
        public string LanguageTextB { get; set; }

        /// <summary>
        /// 文本3
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_Lang3)]
        public string LanguageTextC { get; set; }

        /// <summary>
        /// 文本4
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_Lang4)]
        public string LanguageTextD { get; set; }

        /// <summary>
        /// 文本5
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_Lang5)]
        public string LanguageTextE { get; set; }

        /// <summary>
        /// 文本6
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_Lang6)]
        public string LanguageTextF { get; set; }

        /// <summary>
        /// 文本7
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_Lang7)]
        public string LanguageTextG { get; set; }

        /// <summary>
        /// 文本8
        /// </summary>
        [ResourceKey(HMIConfigurationResKeys.AlertAndEvent_Export_Lang8)]
        public string LanguageTextH { get; set; }
    }
}

/*
 * Names the parts of an MQTT timestamp format. The first seven descriptions are date and time
 * pattern tokens, from y through ttt. The rest describe Unix-time forms by value kind (long,
 * string or float), unit letter (m or s) and UTC.
 */
namespace FenviDor.Components.Parts.IOT.MQTT.Common
{
    /// <summary>
    /// 时间单位
    /// </summary>
    public enum TimeFormatType
    {
        [System.ComponentModel.Description("y")]
        y,
        [System.ComponentModel.Description("MM")]
        MM,
        [System.ComponentModel.Description("dd")]
        dd,
        [System.ComponentModel.Description("hh")]
        hh,
        /// <summary>
        /// Only letter case tells mm apart from MM, in both the member name and the description.
        /// </summary>
        [System.ComponentModel.Description("mm")]
        mm,
        [System.ComponentModel.Description("ss")]
        ss,
        [System.ComponentModel.Description("ttt")]
        ttt,
        [System.ComponentModel.Description("unix-long-m-utc")]
        unixlongmutc,
        [System.ComponentModel.Description("unix-long-s-utc")]
        unixlongsutc,
        [System.ComponentModel.Description("unix-string-m-utc")]
        unixstringmutc,
        [System.ComponentModel.Description("unix-string-s-utc")]
        unixstringsutc,
        [System.ComponentModel.Description("unix-float-m-utc")]
        unixfloatmutc,

    }
}

/*
 * Builds a read-only list that pairs each of the three TimeFormatType values with its display
 * pattern. DataPortal.Fetch fills it through DataPortal_Fetch.
 */
using System;
using Csla;

using Torvoto.Annotations;
using FenviDor.Hmi.Configurations;
namespace FenviDor.HMI
{
    /// <summary>
    /// 时间格式类型列表类
    /// </summary>
    [Serializable]
    public class TimeFormatTypeCollection : NameValueListBase<TimeFormatType, string> 
    {
        #region Factory Methods

        private TimeFormatTypeCollection()
        { 
        }
        public static TimeFormatTypeCollection Fetch()
        {
            return DataPortal.Fetch<TimeFormatTypeCollection>();
        }

        /// <summary>
        /// DataPortal.Fetch calls this method. The order of the adds is the order in which
        /// consumers see the formats.
        /// </summary>
        [UsedImplicitly]
        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(TimeFormatType.HHMM, "HH:MM"));
            Items.Add(new NameValuePair(TimeFormatType.HHMMSS, "HH:MM:SS"));
            Items.Add(new NameValuePair(TimeFormatType.HHMMSSmS, "HH:MM:SS:mS"));
        }
        #endregion
    }
}

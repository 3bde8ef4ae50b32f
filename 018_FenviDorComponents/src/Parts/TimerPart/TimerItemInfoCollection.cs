/*
 * Holds the ordered timer entries of one timer list as a CSLA child list. Fetch adds one entry per
 * TimerItemInfoDto in enumeration order, and Save appends one new DTO per entry to the collection
 * supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using FenviDor.Model;

namespace FenviDor.Components.Parts.TimerPart
{
    /// <summary>
    /// 定时器条目集合
    /// </summary>
    [Serializable]
    public class TimerItemInfoCollection : XmlModelList<TimerItemInfoCollection, TimerItemInfo>
    {
        #region 构造
        private TimerItemInfoCollection()
        {
        }

        public static TimerItemInfoCollection CreateAsChild()
        {
            return DataPortal.CreateChild<TimerItemInfoCollection>();
        }
        #endregion

        #region DataAccess
        public static TimerItemInfoCollection FetchAsChild(IEnumerable<TimerItemInfoDto> timerItemInfoDtoList)
        {
            return DataPortal.FetchChild<TimerItemInfoCollection>(timerItemInfoDtoList);
        }

        /// <summary>
        /// A null sequence throws; an empty one leaves the list empty.
        /// </summary>
        [Obfuscation(Exclude = true)]
        private void Child_Fetch(IEnumerable<TimerItemInfoDto> timerItemInfoDtoList)
        {
            if (timerItemInfoDtoList==null)
            {
                throw new ArgumentNullException("timerItemInfoDtoList");
            }
            foreach (var timerItemInfoDto in timerItemInfoDtoList)
            {
                Add(TimerItemInfo.FetchAsChild(timerItemInfoDto));
            }
        }

        /// <summary>
        /// Appends without clearing the target, so saving twice into the same collection repeats
        /// every entry.
        /// </summary>
        public void Save(ICollection<TimerItemInfoDto> timerItemInfoDtoList)
        {
            if (timerItemInfoDtoList==null)
            {
                throw new ArgumentNullException("timerItemInfoDtoList");
            }
            foreach (var timerItemInfo in this)
            {
                var timerItemInfoDto = new TimerItemInfoDto();
                timerItemInfo.Save(timerItemInfoDto);
                timerItemInfoDtoList.Add(timerItemInfoDto);
            }
        }
        #endregion
    }
}

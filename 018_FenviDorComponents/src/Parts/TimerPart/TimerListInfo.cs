/*
 * Wraps the timer entry collection in a single child object, so the timer component creates,
 * fetches and saves its entries through one property. It exposes the entries as ITimerItemModel
 * values and maps them to and from a TimerListInfoDto.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Csla;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Components.Parts.TimerPart;
using FenviDor.Model;

namespace FenviDor.Components.Parts.TimerPart
{
    /// <summary>
    /// 定时设置信息集合
    /// </summary>
    [Serializable]
    public class TimerListInfo : XmlModelBase<TimerListInfo>, ITimerListModel
    {
        public static readonly PropertyInfo<TimerItemInfoCollection> TimersProperty = RegisterProperty<TimerItemInfoCollection>(c => c.Timers, RelationshipTypes.Child);
        /// <summary>
        /// 定时器条目集合
        /// </summary>
        public TimerItemInfoCollection Timers
        {
            get { return GetProperty(TimersProperty); }
            private set{ SetProperty(TimersProperty, value); }
        }

        /// <summary>
        /// Returns the concrete collection directly, relying on IEnumerable covariance since each
        /// TimerItemInfo implements ITimerItemModel.
        /// </summary>
        IEnumerable<ITimerItemModel> ITimerListModel.Timers
        {
            get { return this.Timers; }
        }

        #region 构造
        private TimerListInfo()
        {
        }

        public static TimerListInfo CreateAsChild()
        {
            return DataPortal.CreateChild<TimerListInfo>();
        }

        /// <summary>
        /// The collection is created empty inside BypassPropertyChecks before the base creation
        /// logic runs.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                this.Timers = TimerItemInfoCollection.CreateAsChild();
            }
            base.Child_Create();
        }
        #endregion

        #region 数据访问

        public static TimerListInfo FetchAsChild(TimerListInfoDto timerListInfoDto)
        {
            return DataPortal.FetchChild<TimerListInfo>(timerListInfoDto);
        }

        /// <summary>
        /// A DTO without Timers leaves the property unassigned rather than creating an empty
        /// collection.
        /// </summary>
        [Obfuscation(Exclude = true)]
        private void Child_Fetch(TimerListInfoDto timerListInfoDto)
        {
            if (timerListInfoDto==null)
            {
                throw new ArgumentNullException("timerListInfoDto");
            }
            using (BypassPropertyChecks)
            {
                if (timerListInfoDto.Timers != null)
                    Timers = TimerItemInfoCollection.FetchAsChild(timerListInfoDto.Timers);
            }
        }

        /// <summary>
        /// When the DTO has no list yet, one sized to the current entry count is created;
        /// Timers.Save then appends to it, so an existing list keeps its earlier items.
        /// </summary>
        public void Save(TimerListInfoDto timerListInfoDto)
        {
            if (timerListInfoDto==null)
            {
                throw new ArgumentNullException("timerListInfoDto");
            }
            if (Timers != null)
            {
                if (timerListInfoDto.Timers==null)
                {
                    timerListInfoDto.Timers = new List<TimerItemInfoDto>(Timers.Count);
                }
                Timers.Save(timerListInfoDto.Timers);
            }
        }
    

        #endregion
    }
}

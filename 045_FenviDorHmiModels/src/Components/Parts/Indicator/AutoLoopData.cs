/*
 * Keeps two integer settings, Frequency and StatusCount, as an editable business object derived
 * from ReversableBusinessBase, and converts them to and from AutoLoopDto. A new instance starts
 * with Frequency 1 and StatusCount 2. The DTO constructor copies both values across, and SaveTo
 * builds a fresh DTO from the current values, so loading and then saving gives back the same two
 * numbers.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator
{
    [Serializable]
    public class AutoLoopData : ReversableBusinessBase<AutoLoopData>
    {
        #region 属性

        #region Frequency

        /// <summary>
        /// Registered CSLA property metadata; the Frequency getter and setter read and write the
        /// managed field through it.
        /// </summary>
        public static readonly PropertyInfo<Int32> FrequencyProperty 
            = RegisterProperty<Int32>(c => c.Frequency);

        public Int32 Frequency
        {
            get { return GetProperty(FrequencyProperty); }
            set { SetProperty(FrequencyProperty, value); }
        }

        #endregion

        #region StatusCount

        public static readonly PropertyInfo<Int32> StatusCountProperty = RegisterProperty<Int32>(c => c.StatusCount);

        public Int32 StatusCount
        {
            get { return GetProperty(StatusCountProperty); }
            set { SetProperty(StatusCountProperty, value); }
        }

        #endregion

        #endregion

        #region 构造方法

        public AutoLoopData()
        {
            // BypassPropertyChecks makes CSLA skip rule and authorization checks and change
            // notification, so the starting values 1 and 2 are not treated as user edits.
            using (BypassPropertyChecks)
            {
                this.Frequency = 1;
                this.StatusCount = 2;
            }
        }

        /// <exception cref="ArgumentNullException"><paramref name="dto" />为null</exception>
        public AutoLoopData([NotNull] AutoLoopDto dto)
        {
            // Rejects null up front, before any property is assigned.
            if (dto == null)
                throw new ArgumentNullException("dto");
            using (BypassPropertyChecks)
            {
                this.Frequency = dto.Frequency;
                this.StatusCount = dto.StatusCount;
            }
        }

        #endregion

        #region 保存

        [NotNull]
        public AutoLoopDto SaveTo()
        {
            return new AutoLoopDto
            {
                Frequency = this.Frequency,
                StatusCount = this.StatusCount
            };
        }

        #endregion
    }
}

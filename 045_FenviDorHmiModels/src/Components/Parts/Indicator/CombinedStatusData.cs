/*
 * Describes one combined status entry: a word condition held as a child, plus a blink type and a
 * blink rate, all exposed read-only through ICombinedStatus. It can be built in two ways. One
 * takes a DataType and creates an empty WordConditionData of that type. The other takes a
 * CombinedStatusDto, converts BlinkType with FromDto and builds the condition from the DTO's
 * condition. SaveTo does the reverse, using ToDto and Condition.SaveTo, and returns a new DTO.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Common.WordCondition;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator
{
    [Serializable]
    public class CombinedStatusData : ReversableBusinessBase<CombinedStatusData>, ICombinedStatus
    {
        #region 属性

        #region Condition

        /// <summary>
        /// Registered as a CSLA child, so the parent's dirty and valid state and its undo include
        /// the condition object.
        /// </summary>
        public static readonly PropertyInfo<WordConditionData> ConditionProperty
            = RegisterProperty<WordConditionData>(c => c.Condition, RelationshipTypes.Child);

        [NotNull]
        public WordConditionData Condition
        {
            get { return GetProperty(ConditionProperty); }
            // The setter is private, so Condition is assigned only in the constructors; callers
            // change the existing condition rather than replace it.
            private set { SetProperty(ConditionProperty, value); }
        }

        #endregion

        #region BlinkType

        public static readonly PropertyInfo<BlinkType> BlinkTypeProperty 
            = RegisterProperty<BlinkType>(c => c.BlinkType);

        public BlinkType BlinkType
        {
            get { return GetProperty(BlinkTypeProperty); }
            set { SetProperty(BlinkTypeProperty, value); }
        }

        #endregion

        #region BlinkRate

        public static readonly PropertyInfo<Int32> BlinkRateProperty 
            = RegisterProperty<Int32>(c => c.BlinkRate);

        public Int32 BlinkRate
        {
            get { return GetProperty(BlinkRateProperty); }
            set { SetProperty(BlinkRateProperty, value); }
        }

        #endregion

        /// <summary>
        /// Explicit interface member that exposes the same condition object as IWordCondition to
        /// code written against ICombinedStatus.
        /// </summary>
        IWordCondition ICombinedStatus.Condition
        {
            get { return Condition; }
        }

        #endregion

        #region 构造方法

        /// <summary>
        /// Only the condition is set here, so BlinkType and BlinkRate keep their type defaults.
        /// </summary>
        public CombinedStatusData(DataType dataType)
        {
            using (BypassPropertyChecks)
            {
                this.Condition = new WordConditionData(dataType);
            }
        }

        /// <exception cref="ArgumentNullException"><paramref name="status" />为null</exception>
        public CombinedStatusData([NotNull] CombinedStatusDto status)
        {
            if (status == null)
                throw new ArgumentNullException("status");
            using (BypassPropertyChecks)
            {
                this.BlinkType = status.BlinkType.FromDto();
                this.BlinkRate = status.BlinkRate;
                // The condition is rebuilt from its own DTO, so this object never shares the DTO's
                // condition instance.
                this.Condition = new WordConditionData(status.Condition);
            }
        }

        #endregion

        #region 保存

        [NotNull]
        public CombinedStatusDto SaveTo()
        {
            // Condition.SaveTo is called without a null check; both constructors assign Condition
            // and its setter is private, so it is set on any constructed instance.
            return new CombinedStatusDto
            {
                BlinkType = this.BlinkType.ToDto(),
                BlinkRate = this.BlinkRate,
                Condition = this.Condition.SaveTo()
            };
        }

        #endregion
    }
}

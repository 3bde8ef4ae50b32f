/*
 * Holds a bit offset (the offset of the closed state) and a negative-logic flag as an editable
 * business object, and converts them to and from BitConditionDto. The parameterless constructor
 * leaves both at their CLR defaults. The DTO constructor and SaveTo copy the same two fields in
 * opposite directions.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator
{
    [Serializable]
    public class BitConditionData : ReversableBusinessBase<BitConditionData>
    {
        #region 属性

        #region 闭合状态的偏移

        public static readonly PropertyInfo<Int32> BitOffsetProperty
            = RegisterProperty<Int32>(c => c.BitOffset);

        /// <summary>
        /// 闭合状态的偏移
        /// </summary>
        public Int32 BitOffset
        {
            get { return GetProperty(BitOffsetProperty); }
            set { SetProperty(BitOffsetProperty, value); }
        }

        #endregion

        #region IsNegativeLogic

        public static readonly PropertyInfo<Boolean> IsNegativeLogicProperty 
            = RegisterProperty<Boolean>(c => c.IsNegativeLogic);

        /// <summary>
        /// 相反逻辑
        /// </summary>
        public Boolean IsNegativeLogic
        {
            get { return GetProperty(IsNegativeLogicProperty); }
            set { SetProperty(IsNegativeLogicProperty, value); }
        }

        #endregion

        #endregion


        #region 构造方法

        /// <summary>
        /// Sets nothing, so BitOffset reads 0 and IsNegativeLogic reads false until they are
        /// assigned.
        /// </summary>
        public BitConditionData() { }

        /// <exception cref="ArgumentNullException"><paramref name="dto" />为null</exception>
        public BitConditionData([NotNull] BitConditionDto dto)
        {
            if (dto == null)
                throw new ArgumentNullException("dto");
            // Loading from the DTO runs without CSLA property checks or change notification, so a
            // freshly loaded object does not look edited.
            using (BypassPropertyChecks)
            {
                this.BitOffset = dto.BitOffset;
                this.IsNegativeLogic = dto.IsNegativeLogic;
            }
        }

        #endregion

        [NotNull]
        public BitConditionDto SaveTo()
        {
            // Returns a new DTO each call, so later edits to this object do not reach a DTO that
            // was already saved.
            return new BitConditionDto
            {
                BitOffset = this.BitOffset,
                IsNegativeLogic = this.IsNegativeLogic
            };
        }
    }
}

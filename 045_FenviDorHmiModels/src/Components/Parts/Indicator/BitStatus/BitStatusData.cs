/*
 * Holds one bit status of a bit indicator: whether the bit is read with negative logic, which
 * blink type it uses and its blink rate in milliseconds. Each value is stored through a CSLA
 * registered property, so reads and writes go through GetProperty and SetProperty. A status is
 * either created empty or loaded from a BitStatusDto. SaveTo writes the same three values to a new
 * Dto, and BlinkType is converted with FromDto when loading and ToDto when saving.
 */
using Csla;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Components.Parts.Indicator;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Models.Components.Common.WordCondition;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;
using System;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator.BitStatus
{
    /// <summary>
    /// 位状态
    /// </summary>
    [Serializable]
    public class BitStatusData : ReversableBusinessBase<BitStatusData>
    {
        /// <summary>
        /// 是否是负逻辑
        /// </summary>
        public bool IsNegativeLogic
        {
            get { return GetProperty(IsNegativeLogicProperty); }
            set { SetProperty(IsNegativeLogicProperty, value); }
        }

        /// <summary>
        /// 闪烁类型
        /// </summary>
        public BlinkType BlinkType
        {
            get { return GetProperty(BlinkTypeProperty); }
            set { SetProperty(BlinkTypeProperty, value); }
        }

        /// <summary>
        /// 闪烁频率，单位为ms
        /// </summary>
        public int BlinkRate
        {
            get { return GetProperty(BlinkRateProperty); }
            set { SetProperty(BlinkRateProperty, value); }
        }


        /// <summary>
        /// 新建构造
        /// </summary>
        public BitStatusData()
        {
        }

        /// <summary>
        /// 由Dto构造
        /// </summary>
        /// <param name="status">Dto</param>
        public BitStatusData([NotNull] BitStatusDto status)
        {
            // A null Dto is rejected here, before any of its members are read.
            if (status == null)
            {
                throw new ArgumentNullException("status");
            }

            // Inside this block the setters skip CSLA authorization and rule checks, so loading
            // stored values does not run the business rules one property at a time.
            using (BypassPropertyChecks)
            {
                IsNegativeLogic = status.IsNegativeLogic;
                BlinkType = status.BlinkType.FromDto();
                // The rate is copied unchanged, and nothing here limits its range.
                BlinkRate = status.BlinkRate;
            }
        }

        /// <summary>
        /// 导出Dto
        /// </summary>
        /// <returns>Dto</returns>
        [NotNull]
        public BitStatusDto SaveTo()
        {
            // A new Dto is built on every call, so later edits to the returned object do not reach
            // this status.
            return new BitStatusDto
            {
                IsNegativeLogic = IsNegativeLogic,
                BlinkType = BlinkType.ToDto(),
                BlinkRate = BlinkRate,
            };
        }

        /// <summary>
        /// 是否负逻辑
        /// </summary>
        public static readonly PropertyInfo<bool> IsNegativeLogicProperty = RegisterProperty<bool>(c => c.IsNegativeLogic);

        /// <summary>
        /// 闪烁类型
        /// </summary>
        public static readonly PropertyInfo<BlinkType> BlinkTypeProperty = RegisterProperty<BlinkType>(c => c.BlinkType);

        /// <summary>
        /// 闪烁频率，单位为ms
        /// </summary>
        public static readonly PropertyInfo<int> BlinkRateProperty = RegisterProperty<int>(c => c.BlinkRate);
    }
}

/*
 * CSLA business object holding a numeric part's ratio-conversion bounds as two VariableData
 * values, an upper and a lower limit. It loads both from a RatioConversionDto, saves both back
 * with SaveTo, and exposes them as IVariable through IRatioConversion.
 * RatioConversionLocationManager uses those interface members to reach the addresses inside each
 * bound.
 */
using System;
using Csla;
using FenviDor.Components.Parts.NumericCharNewPart;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Common;


namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Ratio
{
    /// <summary>
    /// 倍乘和偏移方式比例转换数据部件
    /// </summary>
    [Serializable]
    public class RatioConversionData : ReversableBusinessBase<RatioConversionData>, IRatioConversion
    {
        #region Csla

        /// <summary>
        /// Upper bound, kept as a variable so it can hold an address rather than only a constant.
        /// </summary>
        public static readonly PropertyInfo<VariableData> MaxValueProperty =
            RegisterProperty<VariableData>(c => c.MaxValue);

        /// <summary>
        /// 数值上限
        /// </summary>
        public VariableData MaxValue
        {
            get { return GetProperty(MaxValueProperty); }
            set { SetProperty(MaxValueProperty, value); }
        }

        public static readonly PropertyInfo<VariableData> MinValueProperty =
            RegisterProperty<VariableData>(c => c.MinValue);

        /// <summary>
        /// 数值下限
        /// </summary>
        public VariableData MinValue
        {
            get { return GetProperty(MinValueProperty); }
            set { SetProperty(MinValueProperty, value); }
        }

        #endregion
        /// <summary>
        /// Explicit interface members hand out the same VariableData instances typed as IVariable.
        /// </summary>
        IVariable IRatioConversion.MaxValue
        {
            get { return MaxValue; }
        }

        IVariable IRatioConversion.MinValue
        {
            get { return MinValue; }
        }

        /// <summary>
        /// The dto must not be null. Each bound is wrapped in a new VariableData built from its dto
        /// counterpart.
        /// </summary>
        public RatioConversionData(RatioConversionDto dto)
        {
            using (BypassPropertyChecks)
            {
                MaxValue = new VariableData(dto.MaxValue);
                MinValue = new VariableData(dto.MinValue);
            }
        }

        /// <summary>
        /// Both bounds must be non-null because each one's SaveTo is called; a fresh dto is built
        /// on each call.
        /// </summary>
        public RatioConversionDto SaveTo()
        {
            return new RatioConversionDto
            {
                MaxValue = MaxValue.SaveTo(),
                MinValue = MinValue.SaveTo()
            };
        }
    }
}

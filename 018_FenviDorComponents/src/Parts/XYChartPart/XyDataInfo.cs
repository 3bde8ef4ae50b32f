/*
 * Specializes the shared data-info child for XY charts by adding a rule that keeps a constant
 * value within an inclusive range and is rechecked whenever the number type changes.
 */
using System;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Services;
using FenviDor.Hmi;
using FenviDor.Models.HMI;
using FenviDor.Services;
using Torvoto.Annotations;

namespace FenviDor.Components.Parts.XYChartPart
{
    //XY图数据接口
    [Serializable]
    public class XyDataInfo : DataInfoBase<XyDataInfo>
    {
        [NotNull]
        public static new XyDataInfo CreateAsChild()
        {
            return DataPortal.CreateChild<XyDataInfo>();
        }

        [NotNull]
        public static new XyDataInfo FetchAsChild(DataInfoDto dataInfoDto)
        {
            return DataPortal.FetchChild<XyDataInfo>(dataInfoDto);
        }
        
        #region 业务规则

        /// <summary>
        /// These inclusive bounds also fill the two placeholders of the range error message.
        /// </summary>
        private static readonly UInt32 Min = 1;
        private static readonly UInt32 Max = 4096;

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // The rule passes for any type other than Constant. Otherwise, the text must parse as
            // an unsigned 32-bit integer from 1 to 4096. For example, "4096" passes, while "0",
            // "-1", "5000" and "abc" fail.
            BusinessRules.AddRule(ConstantProperty, (XyDataInfo info) =>
            {
                if (info.Type != Hmi.NumberType.Constant)
                    return true;
                UInt32 value;
                if (UInt32.TryParse(info.Constant, out value))
                {
                    if (value >= Min && value <= Max)
                        return true;
                }
                return false;
            }, () => Fs.StringParser.Format("${res:InvalidRangeValue}", Min, Max));

            // Re-runs the Constant rule when Type changes, so switching to Constant validates a
            // value that was already entered.
            BusinessRules.AddRule(new Dependency(TypeProperty, ConstantProperty));
        }

        #endregion
    }
}

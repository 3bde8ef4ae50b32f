/*
 * Builds a name and value list of pulse widths from 0.1 to 1.5 in steps of 0.1, each paired with
 * its text. The list is filled through the data portal's fetch.
 */
using System.Diagnostics.CodeAnalysis;

using Csla;

namespace FenviDor.Hmi.Components.Parts.Switch.BitSwitchAction {
    /// <summary>
    /// 脉冲宽度列表
    /// </summary>
    public class PulseWidthCollection : NameValueListBase<double, string> {
        #region 单例访问

        /// <inheritdoc />
        private PulseWidthCollection() { 
        }

        #endregion 单例访问

        #region 基本配置

        private static readonly int MaxPulseWidth = 15;
        private static readonly int MinPulseWidth = 1;
        private static readonly int IntervalPulseWidth = 1;
        #endregion

        #region 数据的获取与刷新

        /// <inheritdoc />
        public static PulseWidthCollection Fetch() => DataPortal.Fetch<PulseWidthCollection>();

        /// <inheritdoc />
        private void DataPortal_Fetch() {
            var min = MinPulseWidth;
            while (min <= MaxPulseWidth)
            {
                // Each counter value is scaled by 0.1, giving 15 entries in all. For example, 1
                // gives 0.1 and "0.1", and 15 gives 1.5 and "1.5". The key is the raw double
                // product, while the name is formatted to one decimal.
                Items.Add(new NameValuePair((double)min*0.1,((double)min*0.1).ToString("0.0")));
                min += IntervalPulseWidth;
            }
          
        }

        #endregion
    }
}

/*
 * Names the location frames for a combined indicator: identity frames for the address, the
 * invalid-input state, the status list and a word condition, plus indexed frames for positions in
 * a list. Each property builds a new frame every time it is read.
 */
using FenviDor.Hmi.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorCombined
{
    /// <summary>
    /// 地图元素定位表
    /// </summary>
    public class IndicatorCombinedLocationTable
    {
        /// <summary>
        /// 地址
        /// </summary>
        public static IdentityLocationFrame Address
        {
            get { return new IdentityLocationFrame("Address"); }
        }

        /// <summary>
        /// 无效输入状态
        /// </summary>
        public static IdentityLocationFrame InvalidAddress
        {
            get { return new IdentityLocationFrame("InvalidAddress"); }
        }

        /// <summary>
        /// 状态
        /// </summary>
        public static IdentityLocationFrame Statuses
        {
            get { return new IdentityLocationFrame("Statuses"); }
        }

        /// <summary>
        /// 获得一组组织中的定位帧
        /// </summary>
        /// <param name="index">索引</param>
        /// <returns>定位帧</returns>
        public static IndexLocationFrame GetIndexLocationFrame(int index)
        {
            // This pairs with the Statuses frame; for example, the path Statuses followed by index
            // 0 points at the first combined status.
            return new IndexLocationFrame(index);
        }

        /// <summary>
        /// 字条件
        /// </summary>
        public static IdentityLocationFrame WordCondition
        {
            get { return new IdentityLocationFrame("WordCondition"); }
        }
    }
}

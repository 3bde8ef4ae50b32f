/*
 * Names the single location frame, Address, that points at a bit indicator's address. A new frame
 * is built on each read.
 */
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorBit
{
    /// <summary>
    /// 地图元素定位表
    /// </summary>
    public class IndicatorBitLocationTable
    {
        /// <summary>
        /// 地址
        /// </summary>
        public static IdentityLocationFrame Address
        {
            get { return new IdentityLocationFrame("Address"); }
        }
    }
}

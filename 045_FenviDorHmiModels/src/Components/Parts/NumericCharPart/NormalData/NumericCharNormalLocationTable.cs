/*
 * Names the two location frames the general-data location manager recognizes for the read and
 * write addresses; each access returns a new frame carrying the fixed name.
 */
using FenviDor.Hmi.Components.Parts.NumericCharPart.NormalData;
using FenviDor.Locating;
namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData
{
    /// <summary>
    /// 数值元件常规数据定位信息
    /// </summary>
    public static class NumericCharNormalLocationTable
    {
        /// <summary>
        /// 读取地址
        /// </summary>
        public static IdentityLocationFrame ReadAddress 
        {
            get { return new IdentityLocationFrame("ReadAddress"); }
        }

        /// <summary>
        /// 写入地址
        /// </summary>
        public static IdentityLocationFrame WriteAddress
        {
            get { return new IdentityLocationFrame("WriteAddress"); }
        }
    }
}

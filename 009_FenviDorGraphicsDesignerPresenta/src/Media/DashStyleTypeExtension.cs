/*
 * Maps each DashStyleType to a numeric flag: Solid 1, Dash 2, Dot 3, DashDot 4, DashDotDot 5. Any
 * other value throws InvalidOperationException instead of getting a default.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    using System;

    using FenviDor.Hmi.Models.Components.Text;

    public static partial class DashStyleTypeExtension
    {
        /// <summary>
        /// 获取<see cref="DashStyleType"/>的数值。
        /// </summary>
        /// <param name="dashStyle">虚线类型。</param>
        /// <returns>数值。</returns>
        /// <exception cref="InvalidOperationException">传入未知的虚线类型。</exception>
        public static ushort ToFlag(this DashStyleType dashStyle)
        {
            // The cases are not written in flag order; moving them around is harmless, but
            // changing a returned number changes the value every caller receives.
            switch (dashStyle)
            {
                case DashStyleType.Dash:
                    return 2;
                case DashStyleType.DashDot:
                    return 4;
                case DashStyleType.DashDotDot:
                    return 5;
                case DashStyleType.Dot:
                    return 3;
                case DashStyleType.Solid:
                    return 1;
                default:
                    throw new InvalidOperationException("未知的DashStyleType:" + dashStyle.ToString());
            }
        }
    }
}

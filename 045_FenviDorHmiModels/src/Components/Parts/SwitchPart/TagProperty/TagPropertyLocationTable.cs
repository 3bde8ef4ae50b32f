/*
 * Names the location frames under a tag property, each identified by a fixed string. Every
 * property read creates a new frame, so any code that recognizes a frame, such as
 * TagPropertyLocationManager, relies on how IdentityLocationFrame compares with ==.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty
{
    /// <summary>
    /// @brief Tag位置转换表类
    /// 
    /// 内容摘要：Tag位置转换表类的实现文件，
    /// 此文件实现了Tag位置转换表类的类型
    /// </summary>
    public class TagPropertyLocationTable
    {
        /// <summary>
        /// 获取TextContent位置 。
        /// </summary>
        /// <returns>TextContent位置。</returns>
        [NotNull]
        public static IdentityLocationFrame TextContent
        {
            // TagPropertyChecker uses this frame for its error locations, and
            // TagPropertyLocationManager answers it with the text library id.
            get { return new IdentityLocationFrame("TextContent"); }
        }

        /// <summary>
        /// 获取Font位置 。
        /// </summary>
        /// <returns>Font位置。</returns>
        [NotNull]
        public static IdentityLocationFrame Font
        {
            get { return new IdentityLocationFrame("Font"); }
        }

        /// <summary>
        /// 获取TextLibId位置 。
        /// </summary>
        /// <returns> TextLibId位置。</returns>
        [NotNull]
        public static IdentityLocationFrame TextLibId
        {
            get { return new IdentityLocationFrame("TextLibId"); }
        }
    }
}

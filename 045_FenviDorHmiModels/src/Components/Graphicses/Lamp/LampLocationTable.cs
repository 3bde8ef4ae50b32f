/*
 * Supplies the location frame that names a lamp's control address in search and locate paths.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.Lamp
{
    /// <summary>
    /// 灯线地址列表
    /// </summary>
    public class LampLocationTable
    {
        /// <summary>
        /// 地址
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame ControlAddress
        {
            // Each access builds a new frame with the key "ControlAddress".
            get
            {
                return new IdentityLocationFrame("ControlAddress");
            }
        }
    }
}

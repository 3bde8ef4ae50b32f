/*
 * Holds the page orientation used by a print function key.
 */
using System.Runtime.Serialization;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Components.Parts.SwitchNew
{
    /// <summary>
    /// 打印
    /// </summary>
    [DataContract(Name = "Print", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class PrintFuncActionDto
    {
        /// <summary>
        /// 打印方向
        /// </summary>
        [DataMember(Name = "PrintOrientation", EmitDefaultValue = false)]
        public SwitchPrintOrientationDto PrintOrientation { get; set; }

        /// <summary>
        /// Horizontal is the only value set, so a Print block built this way always carries that
        /// orientation.
        /// </summary>
        public static PrintFuncActionDto Default()
        {
            return new PrintFuncActionDto
            {
                PrintOrientation = SwitchPrintOrientationDto.Horizontal
            };
        }
    }
}

using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using FenviDor.Build.Common.Structs;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Indicator-light control. _ctl is stored as an offset relative to where this structure
    /// starts, while the pen and brush are inline.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public partial class LedCtrl : StructBase
    {

        /// <summary>
        /// Explains bits 0~2. For example, 0x05 gives flashing ON, border color OFF and brush ON.
        /// </summary>
        private void ExplanFlag(FieldItem<uint> flagItem)
        {
            var flag = flagItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            sb.AppendLine((flag & 0x01) == 0x01 ? "bit0(使用闪烁):ON" : "bit0(使用闪烁):OFF");
            sb.AppendLine((flag >> 0x01 & 0x01) == 0x01 ? "bit1(改变边框颜色):ON" : "bit1(改变边框颜色):OFF");
            sb.Append((flag >> 0x02 & 0x01) == 0x01 ? "bit2(改变画刷):ON" : "bit2(改变画刷):OFF");
            flagItem.Explanation = sb.ToString();
        }
    }
}

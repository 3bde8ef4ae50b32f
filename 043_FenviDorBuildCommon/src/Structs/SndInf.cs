using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 声音(蜂鸣和音频)
    /// </summary>
    public partial class SndInf : StructBase
    {

        /// <summary>
        /// Example: 0x0002 gives bit0 OFF, bit1 ON, so the beeper setting is off while the
        /// continuous setting is on.
        /// </summary>
        private static void ExplanFlag(FieldItem<ushort> fieldItem)
        {
            ushort flag = fieldItem.Value;
            var msg = new System.Text.StringBuilder();
            msg.Append("flag:");
            msg.AppendLine(flag.GetHexStr());
            msg.AppendLine((flag & (ushort) 0x1) == 1 ? "bit0(使用蜂鸣):ON" : "bit0(使用蜂鸣):OFF");
            msg.Append(((flag >> 1) & (ushort) 0x1) == 1 ? "bit1(持续蜂鸣直到恢复):ON" : "bit1(持续蜂鸣直到恢复):OFF");
            fieldItem.Explanation = msg.ToString();
        }
    }
}

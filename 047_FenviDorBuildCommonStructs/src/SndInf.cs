/*
 * Reads a sound record for beeping and audio: a 16-bit flag, a 16-bit beep time in units of 100
 * ms, and a reference to an AudioInf. The node's description is set here, and the flag's bit0 (use
 * beep) and bit1 (keep beeping until recovery) are explained as ON/OFF.
 */
using System.ComponentModel;
using System.IO;
using System.Text;
using FenviDor.Build.Common;

namespace FenviDor.Build.Common.Structs
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class SndInf : StructBase
    {
        public ushort _flag;
        public ushort _beeps;
        public AudioInf aud;

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            node.Description = "声音(蜂鸣和音频)";
            ExplanFlag(reader.ReadUInt16(node, "_flag", "_flag", "//bit0(使用蜂鸣)\r\n//bit1(持续蜂鸣直到恢复)"));
            reader.ReadUInt16(node, "_beeps", "蜂鸣时间", "蜂鸣时间,单位百毫秒");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new AudioInf(), "aud", "音频", "->AudioInf");
        }

        /// <summary>
        /// This version works on the 16-bit field item. Example: flag 0x1 gives bit0 ON and bit1
        /// OFF.
        /// </summary>
        private static void ExplanFlag(FieldItem<ushort> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());

            sb.AppendLine((flag & 1) == 1 ? "bit0(使用蜂鸣):ON" : "bit0(使用蜂鸣):OFF");
            sb.Append(((flag >> 1) & 1) == 1 ? "bit1(持续蜂鸣直到恢复):ON" : "bit1(持续蜂鸣直到恢复):OFF");
            
            fieldItem.Explanation = sb.ToString();
        }
    }
}

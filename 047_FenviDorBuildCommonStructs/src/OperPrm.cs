/*
 * Decodes operation settings in binary order: a 32-bit flag, then four 16-bit words, then relative
 * references to a text string and sound info. The four words are the minimum press time, the
 * confirmation wait and the minimum interval between operations, all in 100 ms units, plus a
 * reserved word. The four ReadUInt16 calls must therefore stay between the flag and the
 * references.
 */
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    internal class OperPrm : StructBase
    {
        public uint _flag;
        public ushort _minPressTm;
        public ushort _waitConfirmTm;
        public ushort _minOperTm;
        public ushort _res;
        public TStr _opStr;
        public SndInf _snd;

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            var flagItem = reader.ReadUInt32(node, "_flag", "_flag",
                                 "//bit0 (操作前确认)\r\n" +
                                 "//bit1 (记录操作员操作)\r\n" +
                                 "//bit4 (自动弹出密码窗口)\r\n" +
                                 "//bit5 (键盘焦点始终无效)\r\n" +
                                 "//bit6 (条件使能不符时键盘焦点无效)\r\n" +
                                 "//bit7 (条件使能不符时使用灰阶效果)\r\n");

            ExplanFlag(flagItem);

            reader.ReadUInt16(node, "_minPressTm", "最小按压时间", "最小按压时间(单位百毫秒)");
            reader.ReadUInt16(node, "_waitConfirmTm", "确认等待时间", "确认等待时间(单位百毫秒)");
            reader.ReadUInt16(node, "_minOperTm", "操作最小间隔", "操作最小间隔(单位百毫秒)");
            reader.ReadUInt16(node, "_res", "保留", "保留");

            reader.ReadRelativeData(StartReadPosition, node, context, () => new TStr(), "_opStr", "字符串", "->TStr", "字符串");
            // According to its description, a zero entry here means no sound is used.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new SndInf(), "_snd", "播放声音", "->SndInf", "播放声音(填零表示不使用)");
        }

        /// <summary>
        /// Decodes only bit 0 (confirm before operating) and bit 1 (log operator actions); the
        /// other bits named in the field description show up only in the hex header. Example: flag
        /// 0x11 gives bit0 ON and bit1 OFF.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            sb.AppendLine((flag & 1) == 1 ? "bit0 (操作前确认):ON" : "bit0 (操作前确认):OFF");
            sb.Append((flag >> 1 & 1) == 1 ? "bit1 (记录操作员操作):ON" : "bit1 (记录操作员操作):OFF");

            fieldItem.Explanation = sb.ToString();
        }
    }
}

using System;
using System.Linq;
using System.Text;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    class DataFmt : StructBase
    {
        public uint _datFlg;
        private string _fmt;
        private const int FormatSize = 8;
        /// <summary>
        /// 格式化字符串
        /// </summary>
        public string Fmt
        {
            get
            {
                return _fmt;
            }
            // The limit counts ASCII-encoded bytes, matching the fixed 8-byte field read below; a
            // null value throws from GetBytes.
            set
            {
                if (Encoding.ASCII.GetBytes(value).Length > FormatSize)
                {
                    throw new ArgumentException("Format不能大于" + FormatSize);
                }
                _fmt = value;
            }
        }
        public uint _nInts;
        public uint _nDecs;

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            //_datFlg	ABCC	标志
            var datFlgField = reader.ReadUInt32(node, "_datFlg", "_datFlg", "//bit0(数值上下限)\r\n//bit1(启用数值运算)\r\n//bit2(显示正号)\r\n//bit3(前导零)\r\n//bit4(字符等宽)");
            ExplanDatFlag(datFlgField);
            //_fmt	ABD0	格式化字符串,”%d”, ”%u”, ”%x”, ”%f”等
            reader.ReadString(Encoding.ASCII, node, FormatSize, "_fmt", "_fmt", "格式化字符串,”%d”, ”%u”, ”%x”, ”%f”等");
            //_nInts	ABD8	整数位
            reader.ReadUInt32(node, "_nInts", "整数位", "整数位");
            //_nDecs	ABDC	小数位
            reader.ReadUInt32(node, "_nDecs", "小数位", "小数位");
        }

        private static void ExplanDatFlag(FieldItem<uint> fieldItem)
        {
            uint flag = fieldItem.Value;
            StringBuilder sb = new StringBuilder();
            sb.Append("datFlag:");
            sb.AppendLine(UsefulExtension.GetHexStr(flag));
            sb.AppendLine((flag & 1u) == 1u ? "bit0(数值上下限):ON" : "bit0(数值上下限):OFF");
            sb.AppendLine((flag >> 1 & 1u) == 1u ? "bit1(启用数值运算):ON" : "bit1(启用数值运算):OFF");
            sb.AppendLine((flag >> 2 & 1u) == 1u ? "bit2(显示正号):ON" : "bit2(显示正号):OFF");
            sb.AppendLine((flag >> 3 & 1u) == 1u ? "bit3(前导零):ON" : "bit3(前导零):OFF");
            sb.Append((flag >> 4 & 1u) == 1u ? "bit4(字符等宽):ON" : "bit4(字符等宽):OFF");
            fieldItem.Explanation = sb.ToString();
        }
    }
}

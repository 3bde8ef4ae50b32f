/*
 * Reads a scrolling record of three unsigned 32-bit values: flag, step and speed. Only the flag
 * gets an explanation, and its scroll-method part comes from ExplanMethod.
 */
using System.ComponentModel;
using System.IO;
using System.Text;
using FenviDor.Build.Common;

namespace FenviDor.Build.Common.Structs
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class ScrollInf : StructBase
    {
        public uint _flag;
        public uint _step;
        public uint _speed;

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            ExplanFlag(reader.ReadUInt32(node, "_flag", "_flag", "//bit0~2(滚动方式)-(0-从左,1-从右,2-从上,3-从下)\r\n"));
            reader.ReadUInt32(node, "_step", "步长", "步长");
            reader.ReadUInt32(node, "_speed", "速度", "速度(单位百毫秒)");
        }

        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());

            ExplanMethod(sb, flag);

            fieldItem.Explanation = sb.ToString();
        }

        /// <summary>
        /// Only bits 0–2 are decoded, which gives a value from 0 to 7. Values 0 to 3 name a
        /// direction (from left, right, top or bottom); 4 to 7 are reported as abnormal along with
        /// the value. Example: flag 0x0B &amp; 7 = 3, which selects "from below".
        /// </summary>
        private static void ExplanMethod(StringBuilder sb, uint flag)
        {
            var temp = flag & 7;
            switch (temp)
            {
                case 0:
                    sb.AppendLine("bit0~2(滚动方式):0-从左");
                    break;
                case 1:
                    sb.AppendLine("bit0~2(滚动方式):1-从右");
                    break;
                case 2:
                    sb.AppendLine("bit0~2(滚动方式):2-从上");
                    break;
                case 3:
                    sb.AppendLine("bit0~2(滚动方式):3-从下");
                    break;
                default:
                    sb.AppendLine("bit0~2(滚动方式)数据异常:" + temp);
                    break;
            }
        }
    }
}

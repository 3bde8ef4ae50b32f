/*
 * Reads a user-list component: the relative link to the shared list data, the _userFlg word with a
 * readable explanation, and the pop-up window value.
 */
using System.IO;
using System.Linq;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    internal class TCmpUserLst : StructBase
    {
        public TCmpList
            _lst;

        public uint
            _userFlg; //bit0(浏览详细信息)//bit1~2(弹出方式)-(0-单击,1-双击)

        public uint _pop;

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpList(), "_lst", "列表基础数据",
                "->TCmpList", "列表基础数据");
            ExplanUserFlg(reader.ReadUInt32(node, "_userFlg",
                "_userFlg", "//bit0(浏览详细信息)\r\n//bit1~2(弹出方式)-(0-单击,1-双击)\r\n")); //bit0(浏览详细信息)//bit1~2(弹出方式)-(0-单击,1-双击)
            reader.ReadUInt32(node, "_pop", "弹出窗口", "弹出窗口");
        }

        /// <summary>
        /// Adds the hex value and the bit-0 browse-details state, then the pop-up mode from bits 1
        /// to 2. ExplanPop writes with Append rather than AppendLine, so the explanation ends
        /// without a line break.
        /// </summary>
        private static void ExplanUserFlg(FieldItem<uint> fieldItem)
        {
            var num = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("_userFlg:");
            sb.AppendLine(num.GetHexStr());

            sb.AppendLine((num & 1u) == 1u ? "bit0(浏览详细信息):ON" : "bit0(浏览详细信息):OFF");
            ExplanPop(sb, num);
            fieldItem.Explanation = sb.ToString();
        }

        /// <summary>
        /// Masks bits 1 and 2 to a value from 0 to 3: 0 is single click, 1 is double click, and 2
        /// and 3 are abnormal. For example, 0x3 gives 1 (double click) and 0x5 gives 2.
        /// </summary>
        private static void ExplanPop(StringBuilder sb, uint uflg)
        {
            var num = (uflg >> 1) & 3u;
            switch (num)
            {
                case 0u:
                    sb.Append("bit1~2(弹出方式):0-单击");
                    break;
                case 1u:
                    sb.Append("bit1~2(弹出方式):1-双击");
                    break;
                default:
                    sb.Append("bit1~2(弹出方式)数据异常:" + num);
                    break;
            }
        }
    }
}

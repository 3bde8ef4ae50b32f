/*
 * Reads the extra properties of an active grid: a flag word whose bits 0 and 1 select row-wise or
 * column-wise selection, a selection brush, and an output-address Var read relative to
 * StartReadPosition. At top level the base setup runs and the flag is explained. Nested calls
 * record the stream position instead, so the relative read has a base.
 */
using FenviDor.Spy.Common.Util;
using System;
using System.Linq;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 活动表格属性扩展
    /// </summary>
    public partial class SelGridCtr : StructBase
    {
        /// <summary>
        /// bit0(按行选中)
        /// bit1(按列选中)
        /// </summary>
        /// <summary>
        /// 选中填充
        /// </summary>
        /// <summary>
        /// 输出地址
        /// </summary>


        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int currentId = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);

            }
            else
            {
                // Taken before the flag read, so the output-address read resolves from the start
                // of this record.
                StartReadPosition = reader.BaseStream.Position;

            }
            var flag = reader.ReadUInt32(node, nameof(_flag), nameof(_flag), "//bit0(按行选中)\r\n//bit1(按列选中)\r\n", null, parentId, false);
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flag);
            }

            // The brush gets child id 0 and the output Var gets id 1. The brush is read before the
            // Var, as the layout requires.
            reader.ReadBaseData(node, context, () => { return new TBrush(); }, "_selBrh", "选中填充", "->TBrush", "选中填充", null, parentId, currentId++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => { return new Var(); }, "_outVal", "输出地址", "->Var", "输出地址", null, parentId, currentId++);

            
        }
        /// <summary>
        /// Only bits 0 and 1 are decoded, and both lines end with a newline. For example, 0x3 shows
        /// row and column selection both ON.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            StringBuilder sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            sb.AppendLine((flag & 0x0001) == 0x0001 ? "bit0(按行选中):ON" : "bit0(按行选中):OFF");
            sb.AppendLine((flag >> 1 & 0x0001) == 0x0001 ? "bit1(按列选中):ON" : "bit1(按列选中):OFF");
            fieldItem.Explanation = sb.ToString();

        }
    }
}

/*
 * Reads a ring or ring-sector range record. It takes a flag word, then lower and upper Var limits
 * read relative to StartReadPosition, then three brushes for below-range, above-range and normal
 * areas, and finally two 32-bit integers for ring width and outer radius. At top level the base
 * setup runs and the flag is explained. Nested calls record the stream position as the base for
 * the relative reads.
 */
using FenviDor.Spy.Common.Util;
using System;
using System.Linq;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 扇环/环区域
    /// </summary>
    public partial class ScaleRange : StructBase
    {
        /// <summary>
        /// bit0(颜色渐变)
        /// </summary>
       
        /// <summary>
        /// 下限
        /// </summary>
        
        /// <summary>
        /// 上限
        /// </summary>
        
        /// <summary>
        /// 超下限颜色
        /// </summary>
        
        /// <summary>
        /// 超上限颜色
        /// </summary>
       
        /// <summary>
        /// 正常区颜色
        /// </summary>

        #region 针对扇环优化 220818

        /// <summary>
        /// 扇环宽度
        /// </summary>
        /// <summary>
        /// 扇环外半径
        /// </summary>
        #endregion


        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // currentId runs 0–4 across the two limits and three brushes. The two integer reads at
            // the end take no child id.
            int currentId = 0;
            
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                // Captured before the flag read, so the relative limit reads resolve from the
                // start of this record.
                StartReadPosition = reader.BaseStream.Position;
            }

            var flag = reader.ReadUInt32(node, nameof(_flag), nameof(_flag), "//bit0(颜色渐变)\r\n", null, parentId, false);

            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flag);
            }
            // Lower is read before upper, and both must stay ahead of the brushes to match the
            // byte layout.
            reader.ReadRelativeData(StartReadPosition, node, context, () => { return new Var(); }, "_lower", "下限", "->Var", "下限", null, parentId, currentId++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => { return new Var(); }, "_upper", "上限", "->Var", "上限", null, parentId, currentId++);

            reader.ReadBaseData(node, context, () => { return new TBrush(); }, "_lowBrh", "超下限颜色", "->TBrush", "超下限颜色", null, parentId, currentId++);
            reader.ReadBaseData(node, context, () => { return new TBrush(); }, "_upBrh", "超上限颜色", "->TBrush", "超上限颜色", null, parentId, currentId++);
            reader.ReadBaseData(node, context, () => { return new TBrush(); }, "_normBrh", "正常区颜色", "->TBrush", "正常区颜色", null, parentId, currentId++);

            // Ring width and outer radius are signed 32-bit values and are the last fields of the
            // record.
            reader.ReadInt32(node, nameof(_ringWidth), "扇环宽度", "扇环宽度", parentId);
            reader.ReadInt32(node, nameof(_ringRadius), "扇环外半径", "扇环外半径", parentId);
        }

        /// <summary>
        /// Decodes bit0 (color gradient) and bit1 (custom outer radius), although the description
        /// given to the flag read mentions only bit0. For example, 0x3 shows both ON.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            StringBuilder sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            sb.AppendLine((flag & 0x0001) == 0x0001 ? "bit0(颜色渐变):ON" : "bit0(颜色渐变):OFF");
            sb.Append((flag >> 1 & 0x0001) == 0x0001 ? "bit1(自定义外半径):ON" : "bit1(自定义外半径):OFF");
            fieldItem.Explanation = sb.ToString();

        }
    }
}

/*
 * Reads list-table styling: a flag, then five embedded style items in stream order, three brushes
 * and two pens, for grid, title, frame, divider and alternating rows. The flag is explained only
 * for top-level reads, where bits 8 and 9 control the row and column separators.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using FenviDor.Build.Common.Structs;

namespace FenviDor.Build.Common.Structs
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public partial class ListTableInf : StructBase
    {

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // Gives the five embedded items child indexes 0 to 4 in read order.
            var readIndex = 0;
            if (string.IsNullOrEmpty(parentId))
                base.GenerateStructNode(reader, node, context, null);

            var _flagItm = reader.ReadUInt32(node, "_flag", "_flag", "//bit8(显示行分隔线)\r\n//bit9(显示列分隔线)", null, parentId);
            if(string.IsNullOrEmpty(parentId))
                ExplanFlag(_flagItm);

            // Each ReadBaseData consumes its item inline, so these five calls must follow the
            // binary order.
            reader.ReadBaseData(node, context, () => new TBrush(), "_gridBrh", "表格背景色", "->TBrush", parentId:parentId, currentId: readIndex++);
            reader.ReadBaseData(node, context, () => new TBrush(), "_titleBrh", "标题背景色", "->TBrush", parentId: parentId, currentId: readIndex++);
            reader.ReadBaseData(node, context, () => new TPen(), "_frmPen", "外框线", "->TPen", parentId: parentId, currentId: readIndex++);
            reader.ReadBaseData(node, context, () => new TPen(), "_divPen", "分隔线", "->TPen", parentId: parentId, currentId: readIndex++);
            reader.ReadBaseData(node, context, () => new TBrush(), "_interlaceBrh", "隔行交错背景色",  "->TBrush",parentId: parentId,currentId: readIndex++);
        }
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            // Example: flag 0x300 reports both separators ON, while 0x100 reports rows ON and
            // columns OFF.
            sb.AppendLine((flag >> 0x08 & 0x01) == 0x01 ? "bit8(显示行分隔线):ON" : "bit8(显示行分隔线):OFF");
            sb.Append((flag >> 0x09 & 0x01) == 0x01 ? "bit9(显示列分隔线):ON" : "bit9(显示列分隔线):OFF");
            fieldItem.Explanation = sb.ToString();
        }
    }
}

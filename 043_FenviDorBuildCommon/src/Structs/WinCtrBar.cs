/*
 * Reads a window control bar: a flag, a caption Text through a relative offset and a title bar
 * brush read in place. For a root node, ExplanFlag adds a hex-and-bits explanation to the flag
 * field.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    public partial class WinCtrBar : StructBase
    {


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int currentId = 0;
            if (string.IsNullOrEmpty(parentId)) //此节点为根节点
            {
                base.GenerateStructNode(reader, node, context, null); //设置类型,大小,名称等
            }
            else
            {
                // Recorded as the base passed to the relative read of _caption when this struct is
                // nested.
                this.StartReadPosition = reader.BaseStream.Position;
            }

            var flagField = reader.ReadUInt32(node, "_flag", "_flag", "//bit0(显示关闭按钮)\r\n//bit1(显示标题)\r\n//bit2(使用标题栏背景色)\r\n", parentId: parentId);
            if (string.IsNullOrEmpty(parentId)) //此节点为根节点
                this.ExplanFlag(flagField);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Text(), "_caption", "标题", "->Text", "标题", parentId: parentId, currentId: currentId++);
            reader.ReadBaseData(node, context, () => new TBrush(), "_titleBrh", "标题栏颜色填充", "->TBrush", parentId: parentId, currentId: currentId++);
        }
        /// <summary>
        /// Reports the hex value and bits 0 and 1 only; for example, 0x3 shows both ON. The final
        /// Append leaves no trailing newline.
        /// </summary>
        private void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(UsefulExtension.GetHexStr(flag));
            sb.AppendLine((flag & 1u) == 1u ? "bit0(显示关闭按钮):ON" : "bit0(显示关闭按钮):OFF");
            sb.Append(((flag >> 1) & 1u) == 1u ? "bit1(显示标题):ON" : "bit1(显示标题):OFF");
            fieldItem.Explanation = sb.ToString();
        }
    }
}

/*
 * Parses a component-background record into a StructNode. It reads a flag word, a
 * display-condition logic block read as relative data, a flash period, then a pen and a brush read
 * inline. At top level it also sets the node description and attaches a bit-by-bit explanation of
 * the flag; nested reads skip both.
 */
using System;
using System.IO;
using System.Text;
using FenviDor.Build.Common;

namespace FenviDor.Build.Common.Structs
{
    public partial class WordLedItm : StructBase
    {
        //bit1(改变边框)
        //bit2(改变填充)
        /// <summary>
        /// Reads fields in declared order; each read advances the stream, so reordering these calls
        /// would misalign every later field.
        /// </summary>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // This is incremented at each sub-structure read, so _Logic, _pen and _brh get
            // currentIds 0, 1 and 2.
            int nodeIndex = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context);
                node.Description = "元件背景";
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }
            var fieldItm = reader.ReadUInt32(node, "_flag", "_flag", "/bit0(使用闪烁)\r\n//bit1(改变边框)\r\n//bit2(改变填充)\r\n", parentId: parentId);
            if (string.IsNullOrEmpty(parentId))
            {
                // The explanation is stored on the field item that ReadUInt32 returned, so it can
                // only be built after the flag has been read.
                ExplanFlag(fieldItm);
            }
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondLogic(), "_Logic", "显示条件", "->Logic", parentId: parentId, currentId: nodeIndex++);
            reader.ReadUInt32(node, "_flshTm", "闪烁周期", "闪烁周期", parentId: parentId);
            reader.ReadBaseData(node, context, () => new TPen(), "_pen", "画笔", "->TPen", parentId: parentId, currentId: nodeIndex++);
            reader.ReadBaseData(node, context, () => new TBrush(), "_brh", "颜色", "->TBrush", parentId: parentId, currentId: nodeIndex++);
        }
        
        /// <summary>
        /// Each bit is tested with flag &gt;&gt; n &amp; 1u, which C# groups as (flag &gt;&gt; n)
        /// &amp; 1u. For flag 5 (binary 101), bit0 and bit2 print ON and bit1 prints OFF. The text
        /// starts with the flag's hex form.
        /// </summary>
        private void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            sb.AppendLine((flag & 1u) == 1u ? "bit0(使用闪烁):ON" : "bit0(使用闪烁):OFF");
            sb.AppendLine((flag >> 1 & 1u) == 1u ? "bit1(改变边框):ON" : "bit1(改变边框):OFF");
            sb.AppendLine((flag >> 2 & 1u) == 1u ? "bit2(改变填充):ON" : "bit2(改变填充):OFF");
            fieldItem.Explanation = sb.ToString();
        }
    }
}

/*
 * Reads an indicator-light control record: a flag, an offset to a control register Var, a blink
 * period, then an embedded pen and brush. Top-level reads take the base header and label the node.
 * Nested reads record the record start so that the relative offset resolves against it. The flag
 * is explained only at top level.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using FenviDor.Build.Common.Structs;

namespace FenviDor.Build.Common.Structs
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public partial class LedCtrl : StructBase
    {
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // readIndex numbers the nested children 0, 1 and 2 in read order (_ctl, _pen, _brh);
            // the plain blink-period field takes no index.
            var readIndex = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
                node.Description = "指示灯控制";
            }
            else
                StartReadPosition = reader.BaseStream.Position;

            var flagItem = reader.ReadUInt32(node, "_flag", "_flag", "//bit0(使用闪烁)\r\n//bit1(改变边框颜色)\r\n//bit2(改变画刷)", null, parentId);
            if (string.IsNullOrEmpty(parentId))
                this.ExplanFlag(flagItem);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(),"_ctl", "控制寄存器", "->Var", "控制寄存器", parentId: parentId, currentId: readIndex++);
            reader.ReadUInt32(node, "_flshTm", "闪烁周期",null,null, parentId);
            reader.ReadBaseData(node, context, () => new TPen(), "_pen", "画笔", "->TPen", parentId: parentId, currentId: readIndex++);
            reader.ReadBaseData(node, context, () => new TBrush(), "_brh", "画刷", "->TBrush", parentId: parentId, currentId: readIndex++);
        }

        private void ExplanFlag(FieldItem<uint> flagItem)
        {
            var flag = flagItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            sb.AppendLine((flag & 0x01) == 0x01 ? "bit0(使用闪烁):ON" : "bit0(使用闪烁):OFF");
            sb.AppendLine((flag >> 0x01 & 0x01) == 0x01 ? "bit1(改变边框颜色):ON" : "bit1(改变边框颜色):OFF");
            // Append rather than AppendLine, so the explanation ends without a trailing newline.
            sb.Append((flag >> 0x02 & 0x01) == 0x01 ? "bit2(改变画刷):ON" : "bit2(改变画刷):OFF");
            flagItem.Explanation = sb.ToString();
        }
    }
}

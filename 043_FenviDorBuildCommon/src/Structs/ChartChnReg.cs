/*
 * Reads a chart-channel register record: a 32-bit flag followed by two relative Var references.
 * What those references mean depends on whether the owner is an XY chart or a data block. At top
 * level, the flag gets an explanation of its single documented bit; nested reads only record the
 * start position used for the references.
 */
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    public partial class ChartChnReg:StructBase 
    {


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // 下面引用的相对起点
            var i = 0;
            // Top-level reads go through the base class; nested reads take the current position as
            // the origin for the two relative references.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }
            var flagItem = reader.ReadUInt32(node, "_flag", "_flag", @"//bit0(使用var2)", null, parentId, false);
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flagItem);
            }
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_var1", "X地址(XY图)或采样点数(数据块)",
                "->Var", "X地址(XY图)或采样点数(数据块)",
            null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_var2", "Y地址(XY图)或起始地址(数据块)",
                "->Var", "Y地址(XY图)或起始地址(数据块)",
            null, parentId, i++);
        }

        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            // ReSharper disable once PossibleInvalidOperationException
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            // Only bit0 is decoded; any higher bits appear only in the hex line above.
            sb.AppendLine((flag & 0x1) == 0x1 ? "bit0(使用var2):ON" : "bit0(使用var2):OFF");
            fieldItem.Explanation = sb.ToString();
        }
    }
}

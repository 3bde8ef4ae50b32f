/*
 * Parses a QR code component: a closed-graph block, a flag word, a signed error-correction level,
 * then trigger and read-address blocks found relative to StartReadPosition.
 */
using System;
using System.IO;
using System.Windows;

namespace FenviDor.Build.Common.Structs
{
    public partial class TCmpQr : StructBase
    {


                                                                   



      
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            var i = 0;
            // Top-level records go through the base implementation; nested records only take the
            // current position as the anchor.
            if (String.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCloseGraph(),
                                              "_graph", "封闭图形", "->TCloseGraph",
                                              "封闭图形", null, parentId, i++);
            reader.ReadUInt32(node, "_qrFlg", "_qrFlg", "//bit2(字节交换) //bit3(Unicode)", null, parentId);
            // The level is read as a signed 32-bit value and taken as is; nothing here limits it
            // to the 0–3 range its label describes.
            reader.ReadInt32(node, "_level", "_level", "//纠错级别（范围0~3，0表示L，1表示M，2表示Q，3表示H）", parentId);
            // Trigger and read address get indices 1 and 2 after _graph's 0.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondTrig(),
                                 "_trig", "触发条件", "->CondTrig", "触发条件", null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(),
                                   "_read", "读地址(数据类型为无类型)", "->Var",
                                   "读地址(数据类型为无类型)", null, parentId, i++);
        }
    }
}

/*
 * Parses a canvas component from the binary reader into a StructNode tree: a closed-graph block,
 * three 32-bit words for flags, refresh period and delay count, then trigger and read-address
 * blocks. The relative blocks are located from StartReadPosition, so that anchor has to be set
 * before the first of them is read.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class TCmpCanvas : StructBase
    {

        
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            var i = 0;
            // An empty parentId marks the top-level record, which goes through the base
            // implementation; a nested record instead takes the current stream position as the
            // anchor for the relative reads below.
            if (String.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }

            // i is passed post-incremented, so _graph, _trig and _read get indices 0, 1 and 2 in
            // read order.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCloseGraph(),
                                                    "_graph", "封闭图形", "->TCloseGraph",
                                                    "封闭图形", null, parentId, i++);
            reader.ReadUInt32(node, "_cvsFlg", "_cvsFlg", "//bit0~3(模式)-(0-单色,1-565多色,2-,...)", null, parentId);
            reader.ReadUInt32(node, "_cycle", "_cycle", "//刷新时间间隔(单位百毫秒),0表示不使用周期触发", null, parentId);
            reader.ReadUInt32(node, "_nDelays", "_nDelays", "//延迟执行的周期数(0表示不延迟)", null, parentId);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondTrig(),
                                 "_trig", "触发条件", "->CondTrig", "触发条件", null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(),
                                 "_read", "读地址(数据类型为无类型)", "->Var", "读地址(数据类型为无类型)", null, parentId, i++);
        }
    }
}

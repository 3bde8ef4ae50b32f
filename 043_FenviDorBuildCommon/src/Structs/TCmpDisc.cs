/*
 * Parses a disc chart component: a trend base block, two 32-bit words for flags and inner radius,
 * then five register blocks for time span, start position, browse register and the circle counts
 * to export before and after the one being browsed. All blocks are found relative to
 * StartReadPosition, and the call order fixes both the field order and each child's index.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class TCmpDisc : StructBase
    {
        
        /// <summary>
        /// 曲线基础数据
        /// </summary>

        //***************************************************//





        


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            var i = 0;
            // A non-empty parentId means a nested record, so only the anchor for relative offsets
            // is taken from the current position and the base implementation is skipped.
            if (String.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }
            // The trend block is read first and gets index 0.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpTrend(),
                                          "_trd", "曲线基础数据", "->TCmpTrend",
                                          "曲线基础数据", null, parentId, i++);
            reader.ReadUInt32(node, "_dscFlg", "_dscFlg", "//bit0()", null, parentId);
            reader.ReadUInt32(node, "_scale", "_scale", "//圆盘内半径", null, parentId);
            // The five Var blocks that follow take indices 1 through 5 in order; reordering these
            // calls would shift every index after the change.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(),
                                  "_timeSpan", "时间长度(单位小时)", "->Var",
                                  "时间长度(单位小时)", null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(),
                                   "_startPos", "开始位置", "->Var",
                                   "开始位置", null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(),
                                  "_brws", "浏览寄存器", "->Var",
                                  "浏览寄存器", null, parentId, i++);
            // The before and after circle counts are separate Var blocks read back to back.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(),
                                  "_forwardCircles", "导出当前浏览圈之前的圈数", "->Var",
                                  "导出当前浏览圈之前的圈数", null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(),
                                 "_backwardCircles", "导出当前浏览圈之后的圈数", "->Var",
                                 "导出当前浏览圈之后的圈数", null, parentId, i++);
        }
    }
}

/*
 * Reads one list-column record: a flag, a relative offset to the title text, an embedded font
 * brush and an array index. The low eight bits of the flag pick the column kind, whose meaning
 * depends on the list type; for history data, channel N is coded as 100+N, so channel 3 is 103.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public partial class ListItmInf : StructBase
    {


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // Numbers the two child structures 0 and 1 in read order.
            var readIndex = 0;
            if (string.IsNullOrEmpty(parentId))
                base.GenerateStructNode(reader, node, context, null);
            else
                StartReadPosition = reader.BaseStream.Position;

            reader.ReadUInt32(node, "_flag", "_flag", "//bit0~7(种类)-\r\n//【报警事件】(0-序号,1-发生日期,2-发生时间,3-确认时间,4-恢复时间,5-编号,6-组别,7-级别,8-条目状态,9-发生次数,10-内容)\r\n//【历史数据】(0-序号,1-日期,2-时间,)\r\n  \u3000\u3000\u3000\u3000\u3000\u3000(101-通道1, 102-通道2, 103-通道3, ..., 100+N-通道N)\r\n//【操作日志】(0-序号,1-日期,2-时间,3-用户名,4-操作记录,)\r\n//【用户权限】(0-序号,1-用户名,2-权限,3-自动注销时间,4-可编辑)\r\n", null, parentId);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TStr(), "_str", "标题栏描述", "->TStr", "标题栏描述", parentId: parentId, currentId: readIndex++);
            reader.ReadBaseData(node, context, () => new TBrush(), "_brh", "栏目字体填充", "->TBrush","栏目字体填充",parentId: parentId, currentId: readIndex++);
            reader.ReadUInt32(node, "_arrayIndex", "_arrayIndex", "//数组索引", null, parentId);
        }
    }
}

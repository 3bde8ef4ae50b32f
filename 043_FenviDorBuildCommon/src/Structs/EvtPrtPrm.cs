/*
 * Reads an event-alarm print parameter block into the node in stream order. The block holds a flag
 * word, a relative time-format reference, an inline font, and three relative text references for
 * the trigger, restore and confirm messages. Every child read, inline or relative, takes its index
 * from one shared counter.
 */
using FenviDor.Build.Common.Structs;
using System;

namespace FenviDor.Build.Common.Structs
{
	/// <summary>
	/// 事件报警打印参数(EvtPrtPrm)
	/// </summary>
	public partial class EvtPrtPrm : StructBase
	{
		// uint



		// TStr * 3


        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
			// Shared child counter: _time gets 0, _ft gets 1, and the three _str entries get 2, 3
			// and 4.
			int index = 0;
			if (string.IsNullOrEmpty(parentId))
			{
				base.GenerateStructNode(reader, node, context, null);
			}
			else
			{
				// In a nested read, capture the start before any field read advances the stream,
				// because this position is the base passed to every ReadRelativeData call below.
				this.StartReadPosition = reader.BaseStream.Position;
			}
			reader.ReadUInt32(node, "_flag", "_flag", null, null, parentId);
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new TimeFmt(), "_time", "日期时间格式", "->TimeFmt", null, null, parentId, index++);
            BinaryReaderExtension.ReadBaseData(reader, node, context, () => new TFont(), "_ft", "图形模式的字体", "->TFont", "图形模式的字体", null, parentId, index++);
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new TStr(), "_str[0]", "[0]-触发", "->TStr", null, null, parentId, index++);
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new TStr(), "_str[1]", "[1]-恢复", "->TStr", null, null, parentId, index++);
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new TStr(), "_str[2]", "[2]-确认", "->TStr", null, null, parentId, index++);
        }
    }
}

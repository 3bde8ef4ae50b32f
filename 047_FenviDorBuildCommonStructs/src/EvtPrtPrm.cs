/*
 * Reads event print settings in a fixed order: a flag, a time format, a font, and three text
 * entries for trigger, recovery and acknowledgement. The constructor allocates objects for the
 * fields, but GenerateStructNode records the read values in node rather than in those fields.
 */
using System.IO;
using FenviDor.Build.Common.Interfaces;
using FenviDor.Build.Common.BaseStructs;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 事件打印设置
    /// </summary>
    internal class EvtPrtPrm : StructBase
    {
        public uint _flag;//flag
        public TimeFmt _time;//日期时间格式
        public TFont _ft;//图形模式的字体
        public TStr[] _str;//[0]-触发/[1]-恢复/[2]-确认

        public EvtPrtPrm()
        {
            _time = new TimeFmt();
            _ft = new TFont();
            // The three slots start as null, and their order matches the indexes named in the
            // _str[0] to _str[2] reads below.
            _str = new TStr[3];
        }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt32(node, "_flag", "_flag");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TimeFmt(), "_time", "日期时间格式", "->TimeFmt");
            // The font goes through ReadBaseData without StartReadPosition, unlike the time format
            // and the strings around it.
            reader.ReadBaseData(node, context, () => new TFont(), "_ft", "图形模式的字体", "->TFont", "图形模式的字体");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TStr(), "_str[0]", "[0]-触发", "->TStr");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TStr(), "_str[1]", "[1]-恢复", "->TStr");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TStr(), "_str[2]", "[2]-确认", "->TStr");
        }
    }
}

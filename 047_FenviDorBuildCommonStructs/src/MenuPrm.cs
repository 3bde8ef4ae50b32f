/*
 * Reads menu component settings: a flag, two 16-bit values, an embedded font and alignment block,
 * then a time format and three Var entries. The font and alignment go through ReadBaseData without
 * StartReadPosition. The time format and the Vars use ReadRelativeData with it.
 */
using System.IO;
using FenviDor.Build.Common.Interfaces;
using FenviDor.Build.Common.BaseStructs;

namespace FenviDor.Build.Common.Structs
{
    internal class MenuPrm : StructBase
    {
        public uint _flag;
        public ushort _iData;
        public ushort _res;
        public TFont _ft;
        public TxtPrm _prm;
        public TimeFmt _time;
        public Var _reg;
        public Var _num;
        public Var _update;
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            // Example by the bit notes: flag 0x82 puts 2 in bits 0~3 (history date) and sets bit7
            // (descending dates).
            reader.ReadUInt32(node, "_flag", "_flag", "//bit0~3 (数据来源-0-元件设定，1-用户名，2-历史日期)\r\n//bit4~6 (0-数据采样)\r\n//bit7 (日期升降序 0-升序 1-降序)\r\n//bit8(Unicode)\r\n//bit9(字节交换)\r\n//bit10(GB字节交换)\r\n");
            // _iData and _res are 16 bits each, so together they take the space of one 32-bit
            // field.
            reader.ReadUInt16(node, "_iData", "数据采样后台索引号", "数据采样后台索引号");
            reader.ReadUInt16(node, "_res", "保留填零//190115:项目文本每行字符数", "保留填零//190115:项目文本每行字符数");
            reader.ReadBaseData(node, context, () => new TFont(), "_ft", "显示字体", "->TFont");
            reader.ReadBaseData(node, context, () => new TxtPrm(), "_prm", "对齐属性", "->TxtPrm");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TimeFmt(), "_time", "历史日期时间格式", "->TimeFmt", "历史日期时间格式");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_reg", "历史日期输出地址或项目文本地址", "->Var", "历史日期输出地址或项目文本地址");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_num", "项目文本行数", "->Var", "项目文本行数");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_update", "项目地址刷新位(自动复位)", "->Var", "项目地址刷新位(自动复位)");
        }

    }
}

/*
 * Reads a clock component built on a text-edit component: the embedded TCmpTxtEdit, a clock flag,
 * a time zone, a time format and dynamic-graphics control. The constructor creates all four object
 * fields, while the read values are recorded in node.
 */
using System.IO;
using FenviDor.Build.Common.Interfaces;
using FenviDor.Build.Common.BaseStructs;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// "电子表 TCmpClockEdit",
    /// </summary>
    internal class TCmpClockEdit : StructBase
    {
        public TCmpTxtEdit _edit;
        public uint _clkFlg;
        public Timezone _zone;
        public TimeFmt _time;
        public DynaGraphCtrl _dyna;

        public TCmpClockEdit()
        {
            _edit = new TCmpTxtEdit();
            _zone = new Timezone();
            _time = new TimeFmt();
            _dyna = new DynaGraphCtrl();
        }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpTxtEdit(), "_edit", "电子表内容", "->TCmpTxtEdit", "电子表内容");
            reader.ReadUInt32(node, "_clkFlg", "_clkFlg", "//bit0数字时钟");
            // The time zone uses ReadBaseData without StartReadPosition, unlike the relative reads
            // on either side of it.
            reader.ReadBaseData(node, context, () => new Timezone(), "_zone", "时区", "->Timezone");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TimeFmt(), "_time", "日期时间格式", "->TimeFmt", "日期时间格式");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new DynaGraphCtrl(), "_dyna", "动态图形", "->DynaGraphCtrl", "动态图形");
        }
    }
}

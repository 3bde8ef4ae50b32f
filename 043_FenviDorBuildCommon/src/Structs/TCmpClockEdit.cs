/*
 * Parses a clock edit component: a text-edit block, a flag word, a time zone, then blocks for time
 * format, dynamic graphics and the source register. Every read advances the same reader, so the
 * call order is the field order of the record.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class TCmpClockEdit : StructBase
    {


        //TCmpTxtEdit
        //=============================================================================================
        //=============================================================================================
        
       
       
     
        

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            var i = 0;
            // Top-level records go through the base implementation; nested ones anchor the
            // relative offsets at the current stream position instead.
            if (String.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }
            // The text-edit block comes first and takes index 0.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpTxtEdit(),
                                          "_edit", "电子表内容", "->TCmpTxtEdit", "电子表内容", null, parentId, i++);
            reader.ReadUInt32(node, "_clkFlg", "_clkFlg", "//bit0数字时钟", null, parentId);
            // _zone goes through ReadBaseData, which takes no anchor position, yet it still
            // consumes an index from i, so _time, _dyna and _source get 2, 3 and 4.
            reader.ReadBaseData(node, context, () => new Timezone(),"_zone", "时区", "->Timezone", null, null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TimeFmt(),
                                       "_time", "日期时间格式", "->TimeFmt", "日期时间格式", null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new DynaGraphCtrl(),
                                      "_dyna", "动态图形", "->DynaGraphCtrl",
                                      "动态图形", null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(),
                                   "_source", "关联寄存器", "->Var",
                                   "关联寄存器", null, parentId, i++);
        }
    }
}

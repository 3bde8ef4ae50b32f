/*
 * Reads one SelectCtrl record from the binary reader into a StructNode: the 4-byte _flag bit word,
 * then two CondTrig triggers and one Var output, in layout order. Each of the three relative reads
 * takes StartReadPosition, the stream position where this record begins, as its anchor.
 */
using System;
using System.IO;
using FenviDor.Spy.Common.Util;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    ///描述对应SelectCtrl 结构
    /// </summary>
    public partial class SelectCtrl : StructBase
    {



        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // currentId goes up after each child read, so _trigDelete gets 0, _trigOutput 1 and
            // _output 2; the flag read takes no id.
            int currentId = 0;

            // A top-level read runs the base setup; a nested read only records where this record
            // starts.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context);
            }
            else
            {
                // 记录当前结构开始读取的位置
                this.StartReadPosition = reader.BaseStream.Position;
            }

            // DataField: 4 bytes	Offset: 0            名称------- _flag  
            reader.ReadUInt32(node, "_flag", "bit()", "0", parentId: parentId);

            // DataField: 16 bytes  Offset: 4			名称------- _trigDelete  
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondTrig(), "_trigDelete", "触发删除", "->CondTrig", "触发删除", parentId: parentId, currentId: currentId++);

            // DataField: 16 bytes  Offset: 20			名称------- _trigOutput  
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondTrig(), "_trigOutput", "触发输出", "->CondTrig", "触发输出", parentId: parentId, currentId: currentId++);

            // DataField: 16 bytes  Offset: 36			名称------- _output  
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_output", "输出内容", "->Var", "输出内容", parentId: parentId, currentId: currentId++);
        }
    }
}

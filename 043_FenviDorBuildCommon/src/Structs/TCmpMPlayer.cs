using System;
using System.IO;
using FenviDor.Spy.Common.Util;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 描述对应TCmpMPlayer 结构
    /// </summary>
    public partial class TCmpMPlayer : StructBase
    {
        /// <summary>
        /// Fields total 80 bytes: flag 4, Rect 16, TBrush 8, three 16-byte Vars, CondCtrl 4.
        /// </summary>



        /// <summary>
        /// _rt and _bkGrd are read inline with ReadBaseData, while the Vars and CondCtrl go through
        /// ReadRelativeData against StartReadPosition.
        /// </summary>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // Six child ids, 0 through 5, in read order from _rt to _dspCtrl.
            int currentId = 0;

            // Top-level calls defer to the base for root setup; nested calls just record their
            // start offset.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context);
            }
            else
            {
                // 记录当前结构开始读取的位置
                this.StartReadPosition = reader.BaseStream.Position;
            }

            //1// DataField: 4 bytes	Offset: 0			名称------- _flag  struct 
            reader.ReadUInt32(node, "_flag", "_flag", "//bit0", parentId: parentId);

            //2// DataField: 16 bytes	Offset: 4			名称------- _rt  struct Rect 区域
            reader.ReadBaseData(node, context, () => new Rect(), "_rt", "区域", "->Rect", "区域", parentId: parentId, currentId: currentId++);

            //3// DataField: 8 bytes	Offset: 20			名称------- _bkGrd  struct TBrush 背景色
            reader.ReadBaseData(node, context, () => new TBrush(), "_bkGrd", "背景色", "->TBrush", null, parentId: parentId, currentId: currentId++);

            //4// DataField: 16 bytes	Offset: 28			名称------- _fileName  struct Var 文件路径寄存器
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_fileName", "文件路径寄存器", "->Var"
                , "文件路径寄存器", parentId: parentId, currentId: currentId++);

            //5// DataField: 16 bytes	Offset: 44			名称------- _control  struct Var 控制寄存器
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_control", "控制寄存器", "->Var", "控制寄存器",
                parentId: parentId, currentId: currentId++);


            //6// DataField: 16 bytes	Offset: 60			名称------- _status  struct Var 状态寄存器
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_status", "状态寄存器", "->Var", "状态寄存器", parentId: parentId, currentId: currentId++);


            //7// DataField: 4 bytes	Offset: 76			名称------- _dspCtrl  struct CondCtrl
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondCtrl(), "_dspCtrl", "显现控制", "->CondCtrl", null, parentId: parentId, currentId: currentId++);

        }
    }
}

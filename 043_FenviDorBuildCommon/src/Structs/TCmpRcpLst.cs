/*
 * Parses a recipe list component: a list base block, a flag word, a fixed recipe library ID and
 * selection brush, then channel info, two keyboards, CSV import, operation settings, before and
 * after notifications, enable control and a register holding a dynamic library ID. The constructor
 * sizes the keyboard and notification arrays to two slots, which lines up with the [0] and [1]
 * entries that GenerateStructNode reads. Each block is located from StartReadPosition, and every
 * block read takes the next index from i.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class TCmpRcpLst : StructBase
    {
        /// <summary>
        /// Both arrays get exactly two slots: _key for the numeric and character keyboards, _notify
        /// for the before-operation and after-operation notifications.
        /// </summary>
        public TCmpRcpLst()
        {
             _key = new KeyBdCtr[2];
            _notify = new OperGrps[2];
        }
                                                                                   

                                                                                      
                                                                                   
                                                                                   
                                                                                   

        //=============================================================================================

        /// <summary>
        /// 数值键盘、字符键盘
        /// </summary>


        /// <summary>
        /// 导入CSV文件
        /// </summary>


        /// <summary>
        /// 操作属性
        /// </summary>


        /// <summary>
        /// 操作前通知、操作后通知
        /// </summary>
        //=============================================================================================


        /// <summary>
        /// 使能控制
        /// </summary>

       
        /// <summary>
        /// 动态配方库ID
        /// </summary>


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            var i = 0;
            // Top-level records use the base implementation; a nested record instead anchors
            // relative offsets at the current stream position.
            if (String.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }
            // The list base block comes first and takes index 0.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpList(),
                                  "_lst", "列表基础数据", "->TCmpList", 
                                  "列表基础数据", null, parentId, i++);
            reader.ReadUInt32(node, "_rcpFlg", "_rcpFlg", "//bit0()\r\n", null, parentId);
            // Here the display name is the description text, not a repeat of the field name as in
            // the neighbouring reads.
            reader.ReadUInt32(node, "_id", "配方库ID", "配方库ID", null, parentId);
            // The brush goes through ReadBaseData with no anchor position but still takes index 1.
            reader.ReadBaseData(node, context, () => new TBrush(), "_brh", "选中颜色", "->TBrush", null, null, parentId, i++);
            // Channel info is an offset table read as one block at index 2.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new LstChnPrmOffsTab(),
                                     "_title", "通道信息", "->LstChnPrmOffsTab",
                                     "通道信息", null, parentId, i++);
            // Array elements are read as separately named entries, numeric keyboard at index 3
            // before the character keyboard at 4, the same order as the _key slots.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new KeyBdCtr(),
                                  "_key[0]", "数值键盘", "->KeyBdCtr", "数值键盘", null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new KeyBdCtr(),
                                 "_key[1]", "字符键盘", "->KeyBdCtr", "字符键盘", null, parentId, i++);
            // CSV import and operation settings take indices 5 and 6.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new InputFile(),
                                   "_csvFile", "导入CSV文件", "->InputFile", "导入CSV文件", null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new OperPrm(),
                                 "_operPrm", "操作属性", "->OperPrm",
                                 "操作属性", null, parentId, i++);
            // The before-operation notification comes ahead of the after-operation one, at indices
            // 7 and 8, matching the _notify slots.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new OperGrps(),
                                 "_notify[0]", "操作前通知", "->OperGrps",
                                 "操作前通知", null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new OperGrps(),
                                 "_notify[1]", "操作后通知", "->OperGrps",
                                 "操作后通知", null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondCtrl(),
                                 "_enbCtrl", "使能控制", "->CondCtrl", "使能控制", null, parentId, i++);
            // The dynamic library ID is read as a Var block at index 10, alongside the fixed _id
            // word read earlier; it is the eleventh and last block.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(),
                                  "_idVar", "动态配方库ID", "->Var", 
                                  "动态配方库ID", null, parentId, i++);

        }
    }
}

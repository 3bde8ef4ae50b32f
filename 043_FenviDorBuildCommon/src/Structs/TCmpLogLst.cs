/*
 * Reads a TCmpLogLst record: a 68-byte TCmpList base at offset 0, read relative to
 * StartReadPosition as child 0, then the 4-byte _logFlg bit word at offset 68.
 */
using System;
using System.IO;
using FenviDor.Spy.Common.Util;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    ///描述对应TCmpLogLst 结构
    /// </summary>
    public partial class TCmpLogLst : StructBase
    {

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // A nested read skips the base setup and only captures the stream position, which the
            // relative _lst read then uses as its anchor.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context);
            }
            else
            {
                // 记录当前结构开始读取的位置
                this.StartReadPosition = reader.BaseStream.Position;
            }

            //1// DataField: 68 bytes	Offset: 0			名称------- _lst  struct TCmpList 列表基础数据
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpList(), "_lst", "列表基础数据", "->TCmpList", "列表基础数据", parentId: parentId, currentId: 0);

            //2// DataField: 4 bytes	Offset: 68			名称------- _logFlg  //bit0()
            // 根据N050068999，若该bit为0，过程可动作；反之则不可动作
            //bit1-对前面按钮的状态关联控制：1-与前面列表按钮关联，只能单选、且初始状态为前面最后一个列表项按钮;0：无关联
            //bit2-按键上下位置控制1-上下位置可变，且按键上下限取值于该结构00-15?；0：固定
            //bit3-显示标识：1-不带标识0-带标识
            reader.ReadUInt32(node, "_logFlg", "_logFlg", "//bit0()\r\n", parentId: parentId);

        }
    }
}

using System;
using System.Linq;
using System.Text;
using System.IO;
using FenviDor.Spy.Common.Util;
using System.Windows;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    ///描述对应TCmpMove 结构
    /// </summary>
    public partial class TCmpMove : StructBase
    {
        /// <summary>
        /// Fields total 80 bytes: button 36, flag 4, two 16-byte Vars, two 4-byte ScaleLmt.
        /// </summary>



        /// <summary>
        /// Reads in declared order; the two _posVals and two _lmts are read as separate fields, x
        /// before y.
        /// </summary>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int currentId = 0;

            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context);
            }
            else
            {
                // 记录当前结构开始读取的位置
                this.StartReadPosition = reader.BaseStream.Position;
            }

            //1// DataField: 36 bytes	Offset: 0			名称------- _button  struct TCmpButton 按钮基础数据
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpButton(), "_button", "按钮基础数据", "->TCmpButton", "按钮基础数据", parentId: parentId, currentId: currentId++);

            //2// DataField: 4 bytes	Offset: 36			bit12(x轴方向移动)
            //bit13(y轴方向移动)
            //bit14(默认风格(为真),1风格(为0))
            //N050068899描述：bit12 为 ON,表示有x轴运动的能力;bit13同理;
            FieldItem<uint> _movFlg = reader.ReadUInt32(node, "_movFlg", "_movFlg", "//bit12(x轴方向移动)\r\n//bit13(y轴方向移动)\r\n", parentId: parentId);

            // Flag bits are explained only on the top-level struct, not when this struct is nested
            // in another.
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanMovFlag(_movFlg);
            }


            //3// DataField: 16 bytes	Offset: 40			名称------- _posVals[0]  struct Var & x值
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_posVals[0]", "x值", "->Var[]", "x值", parentId: parentId, currentId: currentId++);
            //4// DataField: 16 bytes	Offset: 56			名称------- _posVals[1]  struct Var & y值
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_posVals[1]", "y值", "->Var[]", "y值", parentId: parentId, currentId: currentId++);

            //5// DataField: 4 bytes	Offset: 72			名称------- _lmts[0]  struct ScaleLmt & x轴比例属性
            reader.ReadRelativeData(StartReadPosition, node, context, () => new ScaleLmt(), "_lmts[0]", "x轴比例属性", "->ScaleLmt[]", "x轴比例属性", parentId: parentId, currentId: currentId++);
            //6// DataField: 4 bytes	Offset: 76			名称------- _lmts[1]  struct ScaleLmt & y轴比例属性
            reader.ReadRelativeData(StartReadPosition, node, context, () => new ScaleLmt(), "_lmts[1]", "y轴比例属性", "->ScaleLmt[]", "y轴比例属性", parentId: parentId, currentId: currentId++);

        }

        /// <summary>
        /// 解释 标志位
        /// </summary>
        /// <param name="fieldItem"></param>
        private static void ExplanMovFlag(FieldItem<uint> fieldItem)
        {
            // Builds a text of the hex value plus the state of bits 12 and 13; e.g. 0x3000 reports
            // both ON, 0x1000 only x.
            uint _movFlg = fieldItem.Value;
            StringBuilder _movFlgStr = new StringBuilder();
            _movFlgStr.Append("movFlg:");
            _movFlgStr.AppendLine(_movFlg.GetHexStr());

            // Only bits 12 and 13 are explained; other bits, including bit14, appear only in the
            // hex value.
            _movFlgStr.AppendLine(((_movFlg >> 12) & 0x1) == 1 ? "bit12(x轴方向移动):ON" : "bit12(x轴方向移动):OFF");
            _movFlgStr.Append(((_movFlg >> 13) & 0x1) == 1 ? "bit13(y轴方向移动):ON" : "bit13(y轴方向移动):OFF");

            fieldItem.Explanation = _movFlgStr.ToString();
        }
    }
}

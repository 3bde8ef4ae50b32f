/*
 * Decodes a move button component: a relative button base, then a movement flag explained bit by
 * bit, then relative x and y position values and x and y scale limits. The constructor sizes both
 * arrays to two, matching the [0] x and [1] y entries read in GenerateStructNode.
 */
using FenviDor.Spy.Extensions;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    ///  移动按钮构件
    /// </summary>
    internal class TCmpMove : StructBase
    {
        /// <summary>
        /// 按钮基础数据
        /// </summary>
        public TCmpButton _button;

        /// <summary>
        /// 位移标志
        /// </summary>
        public uint _movFlg;

        /// <summary>
        /// 坐标位置单元
        /// </summary>
        public Var[] _posVals;

        /// <summary>
        /// 坐标比例
        /// </summary>   
        public ScaleLmt[] _lmts;

        public TCmpMove()
        {
            _posVals = new Var[2];
            _lmts = new ScaleLmt[2];
        }
        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new TCmpButton(), "_button", "按钮基础数据", "->TCmpButton", "按钮基础数据");
            // ExplanMovFlag reads only bits 12 and 13, as the x and y movement switches; any other
            // set bits show up only in the hex value.
            ExplanMovFlag(reader.ReadUInt32(node, "_movFlg", "_movFlg", "//bit12(x轴方向移动)\r\n//bit13(y轴方向移动)\r\n"));
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_posVals[0]", "x值", "->Var[]", "x值");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_posVals[1]", "y值", "->Var[]", "y值");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new ScaleLmt(), "_lmts[0]", "x轴比例属性", "->ScaleLmt[]", "x轴比例属性");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new ScaleLmt(), "_lmts[1]", "y轴比例属性", "->ScaleLmt[]", "y轴比例属性");
        }

        /// <summary>
        /// Example: movFlg 0x1000 sets only bit12, so x reads ON and y reads OFF, while 0x3000
        /// turns both ON. The hex value from GetHexStr leads the text.
        /// </summary>
        private static void ExplanMovFlag(FieldItem<uint> fieldItem)
        {
            uint flag = fieldItem.Value;
            var sb = new System.Text.StringBuilder();

            sb.Append("movFlg:");
            sb.AppendLine(flag.GetHexStr());
            sb.AppendLine((((flag >> 12) & 0x01) == 0x01) ? "bit12(x轴方向移动):ON" : "bit12(x轴方向移动):OFF");
            sb.Append((((flag >> 13) & 0x01) == 0x01) ? "bit13(y轴方向移动):ON" : "bit13(y轴方向移动):OFF");
            fieldItem.Explanation = sb.ToString();
        }
    }
}

/*
 * Reads a 12-byte data-axis scale record: a 32-bit flag, a relative link to ScaleInf, and two
 * relative Var links for the user-set minimum and maximum. ExplanFlag runs on the flag item as
 * soon as it is read and writes hex, limit-source and channel lines into its Explanation.
 */
using System.IO;
using FenviDor.Build.Common;
using WindowsFormsApplication1.Structs.Basic;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 数据轴刻度信息(12字节)
    /// </summary>
    class DataScaleInf : StructBase
    {
        /// <summary>
        /// 标记
        /// </summary>
        public uint _flag = 0;
        /// <summary>
        /// 刻度信息
        /// </summary>
        public ScaleInf _scl;
        /// <summary>
        /// 自设定的上下限
        /// </summary>
        public Var[] _lmts = new Var[2];

        /// <inheritdoc />
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            node.Description = "数据轴刻度";
            ExplanFlag(reader.ReadUInt32(node, "_flag", nameof(_flag), "//bit0~2(上下限来源)-(0-使用通道i最大最小值,1-自设定最大最小值)\t\t\t\t\r\n//bit24~31(通道i)\r\n"));
            reader.ReadRelativeData(StartReadPosition, node, context, () => new ScaleInf(), "_scl", "刻度信息", "->ScaleInf", "刻度信息");
            // _lmts[0] is read before _lmts[1], so the first link is the minimum and the second is
            // the maximum.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_lmts[0]", "_lmts[0]", "->Var[]", "自设定[0]最小值");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_lmts[1]", "_lmts[1]", "->Var[]", "自设定[1]最大值");
        }
        /// <summary>
        /// 解释flag
        /// </summary>
        /// <param name="fieldItem"></param>
        private void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            // Only bits 0 to 2 are compared with 1, so channel bits do not change the source shown.
            sb.AppendLine((flag & 0x7) == 1 ? "bit0~2(上下限来源)-1-自设定最大最小值" : "bit0~2(上下限来源)-0-使用通道i最大最小值");
            // The channel is the top byte, bits 24 to 31. Flag 0x03000001 gives source 1 (user-set
            // limits) and channel 3.
            sb.AppendLine("通道为:" + ((flag >> 24) & 0xFF));
            fieldItem.Explanation = sb.ToString();
        }
    }
}

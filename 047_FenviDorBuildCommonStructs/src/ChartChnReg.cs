/*
 * Reads a ChartChnReg record. It makes the base call, reads a 32-bit flag and explains its bit 0,
 * then reads two Var references relative to StartReadPosition. ChartChnRegOffsTab supplies the
 * type label and factory, so the record can be reached through an offset table. Per their labels,
 * _var1 and _var2 hold the X and Y addresses for an XY chart, or the sample count and start
 * address for a data block.
 */
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// ChartChnReg结构体的偏移表
    /// </summary>
    class ChartChnRegOffsTab : ObjectOffsetTab<ChartChnReg>
    {
        protected override string GetTypeName()
        {
            return "->ChartChnReg";
        }

        protected override ChartChnReg CreateObject()
        {
            return new ChartChnReg();
        }
    }

    /// <summary>
    /// ChartChnReg结构体
    /// </summary>
    class ChartChnReg : StructBase
    {
        #region Fields
        public uint _flag;

        public Var _var1;

        public Var _var2;
        #endregion

        /// <summary>
        /// 解析节点
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="node"></param>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            #region _flag,_var1,_var2
            // Flag, _var1 and _var2 are read in on-disk order. The flag's read must finish before
            // ExplanFlag receives its field item.
            ExplanFlag(reader.ReadUInt32(node, "_flag", "_flag", "//bit0(使用var2)"));
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_var1", "X地址(XY图)或采样点数(数据块)", "->Var", "X地址(XY图)或采样点数(数据块)");
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_var2", "Y地址(XY图)或起始地址(数据块)", "->Var", "Y地址(XY图)或起始地址(数据块)");
            #endregion
        }

        #region else
        /// <summary>
        /// Only bit 0 gets its own line. The other bits appear only in the hex line, so flag 0x1
        /// yields the hex line plus "bit0(使用var2):ON".
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;

            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());

            sb.AppendLine(((flag & 1) == 1) ? "bit0(使用var2):ON" : "bit0(使用var2):OFF");
            fieldItem.Explanation = sb.ToString();
        }
        #endregion
    }
}

/*
 * Decodes a pie or ring sector component: a relative closed graph, then an inline arc, then the
 * ratio of inner to outer radius.
 */
using FenviDor.Spy.Extensions;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 扇环构件
    /// </summary>
    internal class TCmpPie : StructBase
    {
        /// <summary>
        /// 封闭图形
        /// </summary>
        public TCloseGraph _graph;

        /// <summary>
        /// 扇环区域
        /// </summary>
        public Arc _arc;

        /// <summary>
        /// 扇环内径与外径的比例
        /// 范围为0~99,对应0%~99%的比例值,0表示扇形
        /// </summary>
        public int _scale;

        public TCmpPie()
        {
            _arc = new Arc();
        }

        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new TCloseGraph(), "_graph", "封闭图形", "->TCloseGraph", "封闭图形");
            reader.ReadBaseData(node, context, () => new Arc(), "_arc", "弧度", "->Arc", "弧度");
            // Read as a signed 32-bit value. Per the field's note, 0 to 99 means 0% to 99%, and 0
            // is a plain sector; the value is recorded as read, without a range check.
            reader.ReadInt32(node, "_scale", "扇环内径与外径的比例", "扇环内径与外径的比例, 范围为0~99,对应0%~99%的比例值,0表示扇形");
        }
    }
}

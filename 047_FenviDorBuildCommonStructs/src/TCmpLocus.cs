/*
 * Describes a locus (trajectory) component: a button block, a 32-bit flag, a variable for the read
 * value, a point count, and then a relative block holding that many points.
 */
using System.IO;
using FenviDor.Build.Common.Interfaces;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 轨迹曲线
    /// </summary>
    internal class TCmpLocus : StructBase
    {
        public TCmpButton _button;
        /// <summary>
        /// 曲线标志
        /// </summary>
        public uint _lcsFlg;
        /// <summary>
        /// 轨迹读取值
        /// </summary>
        public Var _lcsVal;
        /// <summary>
        /// 点数
        /// </summary>
        public uint _nPts;
        /// <summary>
        /// 轨迹点
        /// </summary>
        public Point[] _pts;

        #region Implementation of IReadableObj

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpButton(), "_button", "按钮基础数据", "->TCmpButton", "按钮基础数据");
            reader.ReadUInt32(node, "_lcsFlg", "_lcsFlg", "//bit0()-\r\n");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_lcsVal", "轨迹读取值", "->Var", "轨迹读取值");
            // The count must be read before the point block, because the lambda below reads
            // nPts.Value when it runs.
            var nPts = reader.ReadUInt32(node, "_nPts", "点数");
            reader.ReadRelativeData(StartReadPosition, node, context, t =>
            {
                for (var i = 0; i < nPts.Value; i++)
                {
                    // Labels are 1-based, so with nPts = 2 the points appear as 轨迹点_1 and 轨迹点_2
                    // while i runs over 0 and 1.
                    var order = i + 1;
                    reader.ReadBaseData(t, context, () => new Point(), string.Format("轨迹点_{0}", order), string.Format("轨迹点_{0}", order), "->Point[]");
                }
            }, "_pts", "轨迹点", "->Point[]", "轨迹点");
        }

        #endregion
    }
}

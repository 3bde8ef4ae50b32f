/*
 * Describes an operation-log list. After the base part, it reads the shared list block as _lst and
 * then one 32-bit log flag word, which is read but not decoded into bits.
 */
using System.IO;
using FenviDor.Build.Common.Interfaces;

namespace FenviDor.Build.Common.Structs
{
    internal class TCmpLogLst : StructBase
    {
        /// <summary>
        /// 基础数据列表
        /// </summary>
        public TCmpList _lst;
        /// <summary>
        /// 操作日志标志
        /// </summary>
        public uint _logFlg;

        #region Implementation of IReadableObj

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpList(), "_lst", "列表基础数据", "->TCmpList", "列表基础数据");
            reader.ReadUInt32(node, "_logFlg", "_logFlg", "//bit0()\r\n");
        }

        #endregion
    }
}

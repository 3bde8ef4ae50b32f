/*
 * Reads a shadow record: a nested Point offset followed by a 32-bit colour.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    internal class TShadow : StructBase
    {
        /// <summary>
        /// 边距
        /// </summary>
        public Point Offset { get; private set; }

        /// <summary>
        /// 颜色
        /// </summary>
        public UInt32 _c;

        public TShadow()
        {
            // Offset is created here so it is never null on a new instance; the read path below
            // does not assign it or _c.
            Offset = new Point();
        }

        public override void GenerateStructNode(BinaryReader reader,
           StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadBaseData(node, context, () => new Point(), "_offs", "偏移",
                "->Point");
            reader.ReadUInt32(node, "_c", "颜色");
        }
    }
}

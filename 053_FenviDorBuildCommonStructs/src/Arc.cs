/*
 * Writes an arc as two 16-bit angles, four bytes in all, with no offsets or referenced data.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 图元-弧
    /// </summary>
    [Serializable]
    public partial class Arc : StructBase {

        public ushort _ang1;
        public ushort _ang2;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context) {
            base.Write(writer, context);

            writer.Write(_ang1);
            writer.Write(_ang2);
        }
    }
}

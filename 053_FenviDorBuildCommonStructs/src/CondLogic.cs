/*
 * Writes a flag and slots for _x, _a and _b. If _a is null, its slot stays zero, and _b is written
 * directly after everything _x produced.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 条件控制表达式
    /// </summary>
    [Serializable]
    public partial class CondLogic : StructBase {

        public uint _flag;
        public Var _x;
        public Var _a;
        public Var _b;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context) {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            refWriter.AddReference(_x, context);
            refWriter.AddReference(_a, context);
            refWriter.AddReference(_b, context);
            refWriter.WriteReferences();
        }
    }
}

/*
 * Writes a flag and two offset slots. With both values set, _var1 starts at offset 12 from the
 * record, and _var2 follows everything _var1 writes.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 曲线坐标轴区间
    /// </summary>
    [Serializable]
    public partial class ChartChnReg : StructBase {

        public uint _flag;
        public Var _var1;
        public Var _var2;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context) {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            refWriter.AddReference(_var1, context);
            refWriter.AddReference(_var2, context);
            refWriter.WriteReferences();
        }
    }
}

/*
 * Writes a flag and two slots for the two calculation parameters.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 计算数据
    /// </summary>
    [Serializable]
    public partial class DataCalc : StructBase {

        public uint _flag;
        public Var[] _prm { get; private set; }

        public DataCalc() {
            // The private setter keeps this two-element array in place. Its entries may be null,
            // and a null entry leaves its slot at zero.
            _prm = new Var[2];
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context) {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            refWriter.AddReference(_prm[0], context);
            refWriter.AddReference(_prm[1], context);
            refWriter.WriteReferences();
        }
    }
}

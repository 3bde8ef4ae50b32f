/*
 * Writes two 16-bit values and one 32-bit value inline, then a slot at offset 8. When the logic
 * table is present, it lands at offset 12.
 */
using System;
namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class CondCtrl : StructBase {
        public ushort _flag;
        public ushort _grade;
        public uint _auth;
        public CondLogicOffsTab _logic;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context) {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            writer.Write(_grade);
            writer.Write(_auth);
            refWriter.AddReference(_logic, context);
            refWriter.WriteReferences();
        }
    }
}

/*
 * Writes a flag, a slot for _x and a slot for the logic table. If the table is set, it follows the
 * whole output of _x.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 条件趋势图的参数
    /// </summary>
    [Serializable]
    public partial class CondTrig : StructBase {

        public uint _flag;
        public Var _x;
        public CondLogicOffsTab _logic;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context) {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            refWriter.AddReference(_x, context);
            refWriter.AddReference(_logic, context);
            refWriter.WriteReferences();
        }
    }
}

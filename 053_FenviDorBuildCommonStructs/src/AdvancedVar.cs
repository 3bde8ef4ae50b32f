/*
 * Writes a 4-byte flag and two offset slots. The non-null values among _constValue and _var follow
 * the slots in that order, and a null one leaves its slot at zero.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 通用变量样式
    /// </summary>
    [Serializable]
    public partial class AdvancedVar : StructBase {

        public uint  _flag;
        public Var _constValue;
        public Var _var;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context){
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            refWriter.AddReference(_constValue, context);
            refWriter.AddReference(_var, context);
            refWriter.WriteReferences();
        }
    }
}

/*
 * Serializes a selection-grid control. The flag and selection brush are written inline in that
 * order, and the output variable is registered as a relative reference emitted by WriteReferences.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class SelGridCtr : StructBase
    {
        public uint _flag;
        public TBrush _selBrh;
        public Var _outVal;

        /// <summary>
        /// _selBrh starts non-null because it is written inline on every Write.
        /// </summary>
        public SelGridCtr()
        {
            this._selBrh = new TBrush();
        }
        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var relativeReferences = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            writer.Write(this._selBrh, context);
            relativeReferences.AddReference(this._outVal, context);

            relativeReferences.WriteReferences();
        }
    }
}

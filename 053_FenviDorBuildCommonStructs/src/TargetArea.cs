/*
 * Serializes a target area: the flag, then the object value and delta as relative references, then
 * the object brush inline. The constructor creates the brush so it starts non-null.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TargetArea : StructBase
    {
        public uint _flag;
        public Var _objVal;
        public Var _delta;
        public TBrush _objBrh;

        public TargetArea()
        {
            this._objBrh = new TBrush();
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var relativeReferences = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            relativeReferences.AddReference(this._objVal, context);
            relativeReferences.AddReference(this._delta, context);
            writer.Write(this._objBrh, context);

            relativeReferences.WriteReferences();
        }	
    }
}

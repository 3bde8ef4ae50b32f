/*
 * Serializes a search control as an inline flag followed by five relative references: mode,
 * trigger, search, parameter and second search. Their call order fixes the layout.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    public partial class SerchCtrl : StructBase
    {
        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var relativeReferences = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            relativeReferences.AddReference(this._mode, context);
            relativeReferences.AddReference(this._trig, context);
            relativeReferences.AddReference(this._serch, context);
            relativeReferences.AddReference(this._prm, context);
            relativeReferences.AddReference(this._serch2, context);

            relativeReferences.WriteReferences();
        }	
    }
}

/*
 * Serializes a select control as a flag followed by the delete trigger, output trigger and output
 * variable, all embedded inline with writer.Write.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class SelectCtrl : StructBase
    {
        public uint _flag;
        public CondTrig _trigDelete;
        public CondTrig _trigOutput;
        public Var _output;
        
        public SelectCtrl()
        {
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var relativeReferences = new RelativeReferenceWriter(writer, StartWritePosition);
            
            writer.Write(_flag);
            // Nothing is passed to AddReference; the constructor leaves these three objects null
            // until they are set.
            writer.Write(this._trigDelete, context);
            writer.Write(this._trigOutput, context);
            writer.Write(this._output, context);
           
            relativeReferences.WriteReferences();
        }	
    }
}

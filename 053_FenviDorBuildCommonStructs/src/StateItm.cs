/*
 * Serializes one state item with inline fields and references interleaved: flag, text reference,
 * logic reference, flash time, state value reference, then the inline shadow.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class StateItm : StructBase
    {
        public uint _flag;
        public Text _txt;
        public CondLogic _logic;
        public uint _flshTm;
        public Var _stateVal;
        public TShadow _shd;

        public StateItm()
        {
            // _shd is created here because it is written inline on every Write.
            this._shd = new TShadow();
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var relativeReferences = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            relativeReferences.AddReference(this._txt, context);
            relativeReferences.AddReference(this._logic, context);
            writer.Write(this._flshTm);
            relativeReferences.AddReference(this._stateVal, context);
            writer.Write(this._shd, context);

            relativeReferences.WriteReferences();
        }	
    }
}

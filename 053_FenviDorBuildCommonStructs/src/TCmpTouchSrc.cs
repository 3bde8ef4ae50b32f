/*
 * Serializes a touch source: the flag and rectangle inline, then references to the trigger, both
 * parameter variables and the dynamic graph control.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TCmpTouchSrc : StructBase
    {
        public uint _flag;
        public Rect _rt;

        public CondTrig _trig;
        public Var[] _prms = new Var[2];
        public DynaGraphCtrl _dyna;

        public TCmpTouchSrc()
        {
            _rt = new Rect();
            // Write reads _prms[0] and _prms[1], so the array needs two slots; the Var entries
            // themselves start as null until assigned.
            _prms = new Var[2];
            _dyna = new DynaGraphCtrl();
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            var referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            writer.Write(_rt, context);
            referenceWriter.AddReference(_trig, context);
            referenceWriter.AddReference(_prms[0], context);
            referenceWriter.AddReference(_prms[1], context);
            referenceWriter.AddReference(_dyna, context);

            referenceWriter.WriteReferences();
        }
    }
}

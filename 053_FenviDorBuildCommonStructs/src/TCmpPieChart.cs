/*
 * Serializes a pie chart: after the base data it writes the flag, rectangle, arc, scale and frame
 * pen inline, then registers five member objects with a RelativeReferenceWriter, and the closing
 * WriteReferences call completes them.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TCmpPieChart : StructBase
    {
        public uint _flag;
        public Rect _rt;
        public Arc _arc;
        public int _scale;
        public TPen _frm;
        public PieChnPrmOffsTab _chInf;
        public Var _read;
        public CondCtrl _dspCtrl;
        public DynaGraphCtrl _dyna;
        public Var _outputPercent;

        public TCmpPieChart()
        {
            _arc = new Arc();
            _frm = new TPen();
            _chInf = new PieChnPrmOffsTab();
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            // Created after base.Write so that it is built with this struct's StartWritePosition;
            // every AddReference below must come before the single WriteReferences call at the
            // end.
            var referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            writer.Write(_rt, context);
            writer.Write(_arc, context);
            writer.Write(_scale);
            writer.Write(_frm, context);

            referenceWriter.AddReference(_chInf, context);
            referenceWriter.AddReference(_read, context);
            referenceWriter.AddReference(_dspCtrl, context);
            referenceWriter.AddReference(_dyna, context);
            referenceWriter.AddReference(_outputPercent, context);


            referenceWriter.WriteReferences();
        }
    }
}

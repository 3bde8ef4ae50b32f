/*
 * Serializes a clock-edit record. It registers the embedded text-edit record as a reference,
 * writes the clock flag and time zone inline, then registers the time format, dynamic control and
 * source variable before WriteReferences. The constructor creates every member except _source.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpClockEdit : StructBase
    {
        public TCmpClockEdit()
        {
            _edit = new TCmpTxtEdit();
            _zone = new Timezone();
            _time = new TimeFmt();
            _dyna = new DynaGraphCtrl();
        }
    
        public TCmpTxtEdit _edit;
        public uint _clkFlg;
        public Timezone _zone;
        public TimeFmt _time;
        public DynaGraphCtrl _dyna;
        public Var _source;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            refWriter.AddReference(_edit, context);
            writer.Write(_clkFlg);
            // _zone is the only member object written inline rather than registered as a
            // reference.
            writer.Write(_zone, context);
            refWriter.AddReference(_time, context);
            refWriter.AddReference(_dyna, context);
            refWriter.AddReference(_source, context);

            refWriter.WriteReferences();
        }
    }
}

/*
 * Serializes a basic graph record. The flag, rectangle, pen and rotation are written inline, then
 * the display condition, LED control, dynamic control and word-LED table are registered before
 * WriteReferences. The constructor creates the three inline objects; the four referenced members
 * start null.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpGraph : StructBase
    {
        public TCmpGraph()
        {
            _rt = new Rect();
            _pen = new TPen();
            _rot = new TRotate();
        }

        public uint _flag;
        public Rect _rt;
        public TPen _pen;
        public TRotate _rot;
        public CondCtrl _dsp;
        public LedCtrl _led;
        public DynaGraphCtrl _dyna;
        public TCmpWordLedItemOffsTab _wordLed;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            writer.Write(_rt, context);
            writer.Write(_pen, context);
            writer.Write(_rot, context);
            refWriter.AddReference(_dsp, context);
            refWriter.AddReference(_led, context);
            refWriter.AddReference(_dyna, context);
            // TCmpLine holds a TCmpGraph and registers it as a single reference, so this whole
            // layout sits behind that one reference.
            refWriter.AddReference(_wordLed, context);

            refWriter.WriteReferences();
        }
    }
}

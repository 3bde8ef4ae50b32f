/*
 * Serializes a meter record. The flag, rectangle and arc go inline, then the read, minimum and
 * maximum variables, scale range, shape, scale info, display condition and dynamic control are
 * registered in that order before WriteReferences. The constructor creates the rectangle, arc and
 * dynamic control; the other referenced members start null.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpMeter : StructBase
    {
        public TCmpMeter()
        {
            _rt = new Rect();
            _arc = new Arc();
            _dyna = new DynaGraphCtrl();
        }

        public uint _flag;
        public Rect _rt;
        public Arc _arc;
        public Var _read;
        /// <summary>
        /// The bounds are Var references, registered right after _read and ahead of the separate
        /// _sclRng.
        /// </summary>
        public Var _minVal;
        public Var _maxVal;
        public ScaleRange _sclRng;
        public MeterShape _shape;
        public ScaleInf _sclInf;
        public CondCtrl _dspCtrl;
        public DynaGraphCtrl _dyna;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            writer.Write(_rt, context);
            writer.Write(_arc, context);
            refWriter.AddReference(_read, context);
            refWriter.AddReference(_minVal, context);
            refWriter.AddReference(_maxVal, context);
            refWriter.AddReference(_sclRng, context);
            refWriter.AddReference(_shape, context);
            refWriter.AddReference(_sclInf, context);
            refWriter.AddReference(_dspCtrl, context);
            refWriter.AddReference(_dyna, context);
            
            refWriter.WriteReferences();
        }
    }
}

/*
 * Serializes a group record. The flag and rectangle go inline, then the contained component frame,
 * the enable and display conditions and the dynamic control are registered as references, finished
 * by WriteReferences. The constructor creates the rectangle, frame and dynamic control.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpGroup : StructBase
    {
        public TCmpGroup()
        {
            _rt = new Rect();
            // _cmps is a TCmpLibFrm, which is a LibFrm typed over StructBase.
            _cmps = new TCmpLibFrm();
            _dyna = new DynaGraphCtrl();
        }

        public uint _flag;
        public Rect _rt;
        public TCmpLibFrm _cmps;
        public CondCtrl _enbCtrl;
        public CondCtrl _dspCtrl;
        public DynaGraphCtrl _dyna;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            writer.Write(_rt, context);
            refWriter.AddReference(_cmps, context);
            refWriter.AddReference(_enbCtrl, context);
            refWriter.AddReference(_dspCtrl, context);
            refWriter.AddReference(_dyna, context);

            refWriter.WriteReferences();
        }
    }
}

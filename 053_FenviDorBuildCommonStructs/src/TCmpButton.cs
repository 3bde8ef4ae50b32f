/*
 * Serializes a button record. The base part is written first, then the flag, rectangle and key id
 * are written inline. Nine members are then registered with a RelativeReferenceWriter anchored at
 * StartWritePosition, and WriteReferences finishes the record. The constructor creates the
 * rectangle, a two-slot notify array and the dynamic control, so the other referenced members
 * start null.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpButton : StructBase
    {
        public TCmpButton()
        {
            _rt = new Rect();
            _notify = new OperGrps[2];
            _dyna = new DynaGraphCtrl();
        }

        public uint _flag;
        public Rect _rt;
        public uint _keyId;

        public DspPrm _dspPrm;
        public OperPrm _operPrm;

        /// <summary>
        /// The setter is private, so outside code can fill the two slots but cannot swap in an
        /// array of another length. Write reads exactly indexes 0 and 1.
        /// </summary>
        public OperGrps[] _notify { get; private set; }

        public CondCtrl _enbCtrl;
        public CondCtrl _dspCtrl;

        public WgtActOffsTab _acts;
        public DynaGraphCtrl _dyna;

        public CondCtrl _commCtrl;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            writer.Write(_rt, context);
            writer.Write(_keyId);

            refWriter.AddReference(_dspPrm, context);
            refWriter.AddReference(_operPrm, context);
            // The two notify entries are registered back to back, index 0 first.
            refWriter.AddReference(_notify[0], context);
            refWriter.AddReference(_notify[1], context);
            refWriter.AddReference(_enbCtrl, context);
            refWriter.AddReference(_dspCtrl, context);
            refWriter.AddReference(_acts, context);
            refWriter.AddReference(_dyna, context);
            refWriter.AddReference(_commCtrl, context);

            refWriter.WriteReferences();
        }
    }
}

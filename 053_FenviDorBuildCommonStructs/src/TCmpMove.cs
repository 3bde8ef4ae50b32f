/*
 * Serializes a move record built on a button. The button is registered and the move flag is
 * written inline. Two position variables and two scale limits are then registered, with
 * WriteReferences last.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpMove : StructBase
    {
        public TCmpMove()
        {
            // Both arrays have two slots for the fixed [0] and [1] registrations; their elements
            // and _button start null.
            _posVals = new Var[2];
            _lmts = new ScaleLmt[2];
        }

        public TCmpButton _button;
        public uint _movFlg;
        public Var[] _posVals;
        public ScaleLmt[] _lmts;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            refWriter.AddReference(_button, context);
            writer.Write(_movFlg);
            refWriter.AddReference(_posVals[0], context);
            refWriter.AddReference(_posVals[1], context);
            refWriter.AddReference(_lmts[0], context);
            refWriter.AddReference(_lmts[1], context);

            refWriter.WriteReferences();
        }
    }
}

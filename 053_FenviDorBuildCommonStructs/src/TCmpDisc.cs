/*
 * Serializes a disc record built on a trend record. The trend is registered, the flag and scale
 * are written inline, then five variables are registered in declaration order before
 * WriteReferences. The constructor creates the trend and the time-span variable; the
 * start-position, browse and circle-count variables start null.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpDisc : StructBase
    {
        public TCmpDisc()
        {
            _trd = new TCmpTrend();
            _timeSpan = new Var();
        }
    
        public TCmpTrend _trd;
        public uint _dscFlg;
        public int _scale;
        public Var _timeSpan;
        public Var _startPos;
        public Var _brws;
        public Var _forwardCircles;
        public Var _backwardCircles;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            refWriter.AddReference(_trd, context);
            writer.Write(_dscFlg);
            // _scale is a signed int, unlike the unsigned flag before it, so it is written as a
            // four-byte signed value.
            writer.Write(_scale);
            refWriter.AddReference(_timeSpan, context);
            refWriter.AddReference(_startPos, context);
            refWriter.AddReference(_brws, context);
            refWriter.AddReference(_forwardCircles, context);
            refWriter.AddReference(_backwardCircles, context);

            refWriter.WriteReferences();
        }
    }
}

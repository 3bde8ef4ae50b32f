/*
 * Serializes a locus record built on a button. The button is registered, the flag is written
 * inline, the value variable is registered, the point count is written inline, and the point array
 * is registered through a callback, with WriteReferences last.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpLocus : StructBase
    {
        public TCmpButton _button;
        public uint _lcsFlg;
        public Var _lcsVal;
        public uint _nPts;
        public Point[] _pts;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            refWriter.AddReference(_button, context);
            writer.Write(_lcsFlg);
            refWriter.AddReference(_lcsVal, context);
            // _nPts is written as stored. Nothing here sets it from _pts.Length, and no
            // constructor creates _pts.
            writer.Write(_nPts);
            refWriter.AddReference(() =>
            {
                foreach (var pt in _pts)
                {
                    writer.Write(pt, context);
                }
            });

            refWriter.WriteReferences();
        }
    }
}

/*
 * Serializes a canvas record. After the base part, the closed graph is registered as a reference,
 * three scalars are written inline, and the trigger and read variable are registered, in that
 * order, before WriteReferences completes the record. The constructor creates all three referenced
 * members.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpCanvas : StructBase
    {
        public TCmpCanvas()
        {
            _graph = new TCloseGraph();
            _trig = new CondTrig();
            _read = new Var();
        }
    
        public TCloseGraph _graph;
        public uint _cvsFlg;
        public uint _cycle;
        public int _nDelays;
        public CondTrig _trig;
        public Var _read;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            refWriter.AddReference(_graph, context);
            writer.Write(_cvsFlg);
            writer.Write(_cycle);
            writer.Write(_nDelays);
            refWriter.AddReference(_trig, context);
            refWriter.AddReference(_read, context);

            refWriter.WriteReferences();
        }
    }
}

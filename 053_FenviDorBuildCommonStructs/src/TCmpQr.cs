/*
 * Serializes a QR element as a reference to its closed graph, the QR flag and level inline, and
 * references to its trigger and read variable, completed by WriteReferences.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TCmpQr : StructBase
    {
        public TCloseGraph _graph;
        public uint _qrFlg;
        public int _level;
        public CondTrig _trig;
        public Var _read;

        /// <summary>
        /// The constructor fills every member that Write hands to the reference writer, so a new
        /// instance has no null graph, trigger or read variable.
        /// </summary>
        public TCmpQr()
        {
            _graph = new TCloseGraph();
            _trig = new CondTrig();
            _read = new Var();
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            referenceWriter.AddReference(_graph, context);
            writer.Write(_qrFlg);
            writer.Write(_level);
            referenceWriter.AddReference(_trig, context);
            referenceWriter.AddReference(_read, context);

            referenceWriter.WriteReferences();
        }
    }
}

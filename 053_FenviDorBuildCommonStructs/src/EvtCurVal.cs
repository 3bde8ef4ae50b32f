/*
 * Writes a flag inline after base.Write and registers _dat as a reference. The format structure
 * and the _widget values follow inline, and WriteReferences runs last.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class EvtCurVal : StructBase
    {
        public uint _flag;
        public Var _dat;
        public DataFmt _fmt;
        public ushort[] _widget;
        private readonly int InfosLength = 2;

        public EvtCurVal()
        {
            // Sized by InfosLength to 2. Write emits each element with no count, so the array
            // length becomes part of the layout.
            _widget = new ushort[InfosLength];
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            refWriter.AddReference(_dat, context);
            writer.Write(_fmt, context);
            foreach (var widget in _widget)
            {
                writer.Write(widget);
            }
            refWriter.WriteReferences();
        }
    }
}

/*
 * Serializes a scale range. It writes a flag, references to the _lower and _upper Vars, then three
 * brushes and the two 4-byte ring values inline. WriteReferences is called after all of them.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class ScaleRange : StructBase
    {
        public uint _flag;
		public Var _lower;
		public Var _upper;
		public TBrush _lowBrh;
		public TBrush _upBrh;
		public TBrush _normBrh;
		public int _ringWidth;
		public int _ringRadius;

        /// <summary>
        /// The three brushes are created here, while _lower and _upper start null.
        /// </summary>
        public ScaleRange()
        {
            _lowBrh = new TBrush();
            _upBrh = new TBrush();
            _normBrh = new TBrush();
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            var reference = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            reference.AddReference(_lower, context);
            reference.AddReference(_upper, context);
            writer.Write(_lowBrh, context);
            writer.Write(_upBrh, context);
            writer.Write(_normBrh, context);
            writer.Write(_ringWidth);
            writer.Write(_ringRadius);

            reference.WriteReferences();
        }
    }
}

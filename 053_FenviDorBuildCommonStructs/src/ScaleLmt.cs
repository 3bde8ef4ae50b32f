/*
 * Serializes scale limits as a flag followed by four Var references, both _objLmt entries then
 * both _sclLmt entries, emitted by WriteReferences.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class ScaleLmt : StructBase
    {
        public uint _flag;
		public Var[] _objLmt;
		public Var[] _sclLmt;

        /// <summary>
        /// Each array needs two slots, read by index in Write. The slots start null and are passed
        /// to AddReference as they are.
        /// </summary>
        public ScaleLmt()
        {
            _objLmt = new Var[2];
            _sclLmt = new Var[2];
        }


        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            var reference = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            reference.AddReference(_objLmt[0], context);
            reference.AddReference(_objLmt[1], context);
            reference.AddReference(_sclLmt[0], context);
            reference.AddReference(_sclLmt[1], context);

            reference.WriteReferences();
        }
    }
}

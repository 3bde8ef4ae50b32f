/*
 * Serializes table selection colours as a flag and three brushes (row, cell, then font), all
 * written inline.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable()]
    public partial class SelectTableInf : StructBase
    {
        public uint _flag;
        public TBrush _rowBrh;
        public TBrush _cellBrh;
        public TBrush _fontBrh;

        /// <summary>
        /// All three brushes are created up front, so a new instance writes a complete record with
        /// default values.
        /// </summary>
        public SelectTableInf()
        {
            this._rowBrh = new TBrush();
            this._cellBrh = new TBrush();
            this._fontBrh = new TBrush();
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var relativeReferences = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            writer.Write(this._rowBrh, context);
            writer.Write(this._cellBrh, context);
            writer.Write(this._fontBrh, context);

            relativeReferences.WriteReferences();

        }
    }
}

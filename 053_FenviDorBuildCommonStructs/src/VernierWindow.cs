/*
 * Writes a window as its flag, rectangle and row spacing inline. References to the title fonts,
 * column fonts, time name, title table and list table follow.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class VernierWindow : StructBase
    {
        public uint _flag;
        public Rect _rt;
        public uint _rowSpace;
        public IList<TFont> TitleFonts { get; private set; }
        public IList<TFont> ColumnFonts { get; private set; }
        public TStr _timeName;
        public ListItmInfOffsTab _title;
        public ListTableInf _tab;

        public VernierWindow()
        {
            // Both font lists start empty and have private setters, so Write can enumerate them
            // without null checks.
            _rt = new Rect();
            TitleFonts = new List<TFont>();
            ColumnFonts = new List<TFont>();
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            writer.Write(_rt, context);
            writer.Write(_rowSpace);

            // Passes a block instead of an object. The block reads TitleFonts only when the
            // reference writer runs it, and an empty list writes nothing.
            referenceWriter.AddReference(() =>
            {
                foreach (TFont flyPram in TitleFonts)
                {
                    writer.Write(flyPram, context);
                }
            });

            // Uses the same deferred pattern for ColumnFonts and comes after the title fonts to
            // keep the field order.
            referenceWriter.AddReference(() =>
            {
                foreach (TFont flyPram in ColumnFonts)
                {
                    writer.Write(flyPram, context);
                }
            });

            referenceWriter.AddReference(_timeName, context);
            referenceWriter.AddReference(_title, context);
            referenceWriter.AddReference(_tab, context);

            referenceWriter.WriteReferences();
        }
    }
}

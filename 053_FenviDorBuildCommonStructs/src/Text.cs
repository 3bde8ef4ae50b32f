/*
 * Writes text content as three references: a block of all fonts, a block of all text parameters,
 * and the TStr, registered in that order and completed by WriteReferences.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class Text : StructBase
    {
        public TStr _str;

        public IList<TFont> Fonts { get; private set; }

        public IList<TxtPrm> TxtPrms { get; private set; }

        public Text()
        {
            Fonts = new List<TFont>();
            TxtPrms = new List<TxtPrm>();
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            // Each list is written without a count, inside a delegate handed to the reference
            // writer. An empty list still registers a reference, and its delegate writes nothing.
            referenceWriter.AddReference(() =>
            {
                foreach (var font in Fonts)
                {
                    writer.Write(font, context);
                }
            });

            referenceWriter.AddReference(() =>
            {
                foreach (var txtPrm in TxtPrms)
                {
                    writer.Write(txtPrm, context);
                }
            });

            referenceWriter.AddReference(_str, context);

            referenceWriter.WriteReferences();
        }
    }
}

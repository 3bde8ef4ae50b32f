/*
 * Writes a part's version number and two field payloads after the base class data, in a fixed
 * order that sets the stream layout.
 */
using System.IO;
using eJA32X7M2Xh5A7F7rL8;
using ME473e7snZyeJg0RXqm;
using YFeysm7keqTtKI1xiVf;
using z8FHcf2buAQBrKreaTC;

namespace Chart.Serialization
{
	internal class PartDataSerializer : SerializerBase
	{
#pragma warning disable 0649
		public uint version;

		public object primaryData; // FieldKind

		public object secondaryData; // FieldKind
#pragma warning restore 0649

		public override void SerializeData(BinaryWriter writer, WriteContext context)
        {
			base.SerializeData(writer, context);

            var cs = new BlockWriter(writer, RrFrTuMklN());

            {
                writer.Write(version);
            }

			// Both payloads are cast to FieldKind, so a non-null value of another type throws
			// InvalidCastException here.
			cs.iLjrEhEkyX((FieldKind)primaryData, context);
			cs.iLjrEhEkyX((FieldKind)secondaryData, context);

            cs.HvRrhML2FS();
		}
	}
}

/*
 * Serializes a picture record. It writes a flag, an 8-byte ASCII mark, the byte count of Data, a
 * reference whose callback writes the Data bytes, and a 4-byte _tc, and WriteReferences runs after
 * all of these.
 */
using System;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class PicPrm : StructBase
    {
        public uint _flag;

        private string _mark;
        private const int MarkSize = 8;
        public uint _tc; //跳转条件
        public byte[] Data { get; set; }

        public string Mark
        {
            get { return _mark; }
            set
            {
                // ASCII yields one byte per character, so eight characters pass and a ninth
                // throws. A null value makes GetBytes throw ArgumentNullException.
                if (Encoding.ASCII.GetBytes(value).Length > MarkSize)
                {
                    throw new ArgumentException(@"Mark不能大于" + MarkSize);
                }

                _mark = value;
            }
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var reference = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            writer.Write(_mark,MarkSize,Encoding.ASCII);
            // A null Data is written as length 0, and its callback writes nothing, so the count
            // and the bytes agree.
            writer.Write(Data == null ? 0 : Data.Length);
            reference.AddReference(()=>{
                if (Data == null)
                {
                    return;
                }

                foreach (var b in Data)
                {
                    writer.Write(b);
                }
            });
            writer.Write(_tc);


            reference.WriteReferences();
        }
    }
}

/*
 * Writes a macro record after base.Write: the flag, the Id padded to UIDSize, and the file name in
 * a field of FileNameSize, all inline. Registers is then added as the only reference. The FileName
 * setter rejects names whose byte count exceeds that field.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
	[Serializable]
	public partial class MacPrm : StructBase
	{
        public MacPrm()
		{
            Registers = new VarLibFrm();
		}

        public uint Flag { get; set; }
        public Guid Id { get; set; }

        private string _fileName;
        private const int UIDSize = 64;
        private const int FileNameSize = 64;

        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                // The limit is a byte count in Encoding.Default, so multibyte names hit it sooner;
                // a null name makes GetBytes throw.
                if (System.Text.Encoding.Default.GetBytes(value).Length > FileNameSize)
                {
                    throw new ArgumentException("宏文件名长度不能大于" + FileNameSize);
                }
                _fileName = value;
            }
        }

        public VarLibFrm Registers { get; private set; }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(Flag);
            // Guid.ToString("N") gives 32 hex characters, and zero bytes pad them to UIDSize: 32
            // plus 32 makes the 64-byte field.
            byte[] byteId = System.Text.Encoding.ASCII.GetBytes(Id.ToString("N"));
            writer.Write(byteId);
            byteId = System.Text.Encoding.ASCII.GetBytes(new string('\0', MacPrm.UIDSize - byteId.Length));
            writer.Write(byteId);
            writer.Write(_fileName, FileNameSize);
            refWriter.AddReference(Registers, context);
            refWriter.WriteReferences();
        }
    }
}

/*
 * Serializes a file-list record. The embedded list is registered and the file flag is written
 * inline. The filter, the file name and four operation variables are then registered before
 * WriteReferences.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpFileLst : StructBase
    {
        public TCmpFileLst()
        {
            _filter = new FileFilter();
            // Four slots for _ops[0] to _ops[3] in Write. The elements stay null until assigned,
            // and an array shorter than four makes Write throw IndexOutOfRangeException.
            _ops = new Var[4];
        }

        public TCmpList _lst;
        public uint _fileFlg;
        public FileFilter _filter;
        public Var _fileName;
        public Var[] _ops;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            refWriter.AddReference(_lst, context);
            writer.Write(_fileFlg);
            refWriter.AddReference(_filter, context);
            refWriter.AddReference(_fileName, context);
            refWriter.AddReference(_ops[0], context);
            refWriter.AddReference(_ops[1], context);
            refWriter.AddReference(_ops[2], context);
            refWriter.AddReference(_ops[3], context);

            refWriter.WriteReferences();
        }
    }
}

/*
 * Serializes an output file location as a 4-byte flag and references to the _root, _subDir and
 * _fileName Vars, emitted together by WriteReferences.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class OutputFile:StructBase
    {
        public uint _flag;
        public Var _root;
        public Var _subDir;
        public Var _fileName;

        /// <summary>
        /// The constructor fills all three Vars, so a new instance hands non-null values to
        /// AddReference.
        /// </summary>
        public OutputFile()
        {
            _root = new Var();
            _subDir = new Var();
            _fileName = new Var();
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var reference = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            reference.AddReference(_root, context);
            reference.AddReference(_subDir, context);
            reference.AddReference(_fileName, context);

            reference.WriteReferences();

        }

    }
}

/*
 * Serializes TExStore settings: four 32-bit values (_flag, _bufLen, _minFree, _maxStore) go inline
 * after the base data. References follow to three variables and then to the import, export, limit,
 * custom-file and CSV-set objects, completed by WriteReferences.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TExStore : StructBase
    {
        public uint _flag;
        public uint _bufLen;
        public uint _minFree;
        public uint _maxStore;

        public Var _subDir;
        public Var _notify;
        public Var _clear;

        public InputFile _dbImport;
        public Db2Csv _dbExport;
        public StoreLimitPrm _limit;
        public CustomFile _custom;
        public CsvFileSet _csvSet;


        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            var referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            writer.Write(_bufLen);
            writer.Write(_minFree);
            writer.Write(_maxStore);

            // No constructor creates these members, so each reference below starts from null
            // unless assigned; the eight AddReference calls keep the order shown.
            referenceWriter.AddReference(_subDir, context);
            referenceWriter.AddReference(_notify, context);
            referenceWriter.AddReference(_clear, context);

            referenceWriter.AddReference(_dbImport, context);
            referenceWriter.AddReference(_dbExport, context);
            referenceWriter.AddReference(_limit, context);
            referenceWriter.AddReference(_custom, context);
            referenceWriter.AddReference(_csvSet, context);

            referenceWriter.WriteReferences();
        }
    }
}

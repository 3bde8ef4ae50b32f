/*
 * Serializes a TCmpRcpLst record: a reference to its base list, the flag, id and brush inline,
 * then references to the title table, both keyboard controls, the CSV input file, operation
 * parameters, both notify groups, the enable control and the id variable.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TCmpRcpLst : StructBase
    {
        public TCmpList _lst;
        public uint _rcpFlg;
        public uint _id;
        public TBrush _brh;
        public LstChnPrmOffsTab _title;
        /// <summary>
        /// Sized to two slots; Write reads indexes 0 and 1 only, so a replacement array needs at
        /// least two elements, and any extra ones are never written.
        /// </summary>
        public KeyBdCtr[] _key = new KeyBdCtr[2];
        public InputFile _csvFile;
        public OperPrm _operPrm;
        public OperGrps[] _notify = new OperGrps[2];
        public CondCtrl _enbCtrl;
        public Var _idVar;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            var referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            referenceWriter.AddReference(_lst, context);
            writer.Write(_rcpFlg);
            writer.Write(_id);
            writer.Write(_brh, context);
            referenceWriter.AddReference(_title, context);
            referenceWriter.AddReference(_key[0], context);
            referenceWriter.AddReference(_key[1], context);
            referenceWriter.AddReference(_csvFile, context);
            referenceWriter.AddReference(_operPrm, context);
            // No constructor creates these members or array entries, so each one is null until
            // assigned.
            referenceWriter.AddReference(_notify[0], context);
            referenceWriter.AddReference(_notify[1], context);
            referenceWriter.AddReference(_enbCtrl, context);
            referenceWriter.AddReference(_idVar, context);

            referenceWriter.WriteReferences();
        }
    }
}

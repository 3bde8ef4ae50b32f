/*
 * Serializes a data-list record. The embedded list record is registered as a reference and the
 * flag and id are written inline. The title and statistics offset tables are then registered
 * before WriteReferences. All three reference-typed fields start null.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpDatLst : StructBase
    {
        public TCmpList _lst;
        public uint _datFlg;
        public uint _id;
        public LstChnPrmOffsTab _title;
        public StatChnPrmOffsTab _stat;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            refWriter.AddReference(_lst, context);
            writer.Write(_datFlg);
            writer.Write(_id);
            refWriter.AddReference(_title, context);
            refWriter.AddReference(_stat, context);

            refWriter.WriteReferences();
        }
    }
}

/*
 * Writes a flag inline after base.Write. It then registers storage, five login and grade message
 * strings and the _sign variable as references relative to StartWritePosition, in declaration
 * order. WriteReferences closes the record.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class LogPrm : StructBase
    {
        public uint _flag;
        /// <summary>
        /// From here on the members are auto-properties rather than fields, but Write handles them
        /// the same way as the other members.
        /// </summary>
        public TExStore _store { get; set; }
        public TStr _switchGradeOk { get; set; }
        public TStr _switchGradeNg { get; set; }
        public TStr _loginOk { get; set; }
        public TStr _loginNg { get; set; }
        public TStr _logout { get; set; }
        public Var _sign { get; set; }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            refWriter.AddReference(_store, context);
            refWriter.AddReference(_switchGradeOk, context);
            refWriter.AddReference(_switchGradeNg, context);
            refWriter.AddReference(_loginOk, context);
            refWriter.AddReference(_loginNg, context);
            refWriter.AddReference(_logout, context);
            refWriter.AddReference(_sign, context);
            refWriter.WriteReferences();
        }
    }
}

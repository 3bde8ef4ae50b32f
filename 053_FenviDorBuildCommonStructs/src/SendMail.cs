/*
 * Serializes a mail action: the flag and recipient index go inline, and the title and body strings
 * are added as relative references in that order and emitted by WriteReferences.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class SendMail : StructBase
    {
        public uint _flag;
        public int _iRecipient;
        public TStr _title;
        public TStr _content;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var relativeReferences = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            writer.Write(this._iRecipient);
            relativeReferences.AddReference(this._title, context);
            relativeReferences.AddReference(this._content, context);

            relativeReferences.WriteReferences();
        }	
    }
}

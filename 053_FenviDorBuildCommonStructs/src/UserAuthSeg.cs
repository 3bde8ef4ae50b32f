/*
 * Writes an authorization segment: the number of user logs, one reference per log, a 4-byte ASCII
 * marker, the flag, and then each EncryptSha256 item's _pswd bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class UserAuthSeg : StructBase
    {
        public uint _flag;
        public EncryptSha256[] _sha256s;

        public List<UserAuthLog> References { get; private set; }

        public string _magic = "flag";

        public UserAuthSeg()
        {
            References = new List<UserAuthLog>();
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            // The count comes before the per-log references. An empty list writes 0 and adds no
            // references.
            writer.Write(Convert.ToUInt32(References.Count));
            foreach (UserAuthLog log in References)
            {
                referenceWriter.AddReference(log, context);
            }

            writer.Write(_magic, 4, Encoding.ASCII);
            writer.Write(_flag);
            // _sha256s must be set before writing, because a null array throws in this loop.
            foreach (EncryptSha256 item in _sha256s)
            {
                writer.Write(item._pswd);
            }

            referenceWriter.WriteReferences();
        }
    }
}

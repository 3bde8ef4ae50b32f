/*
 * Parses a password record as one fixed-length ASCII string, running base setup first when read at
 * top level.
 */
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    public partial class EncryptPassword : StructBase
    {





        #region impl IStructBase
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }

            // The byte count comes from PasswordSize, so that member decides how far this record
            // advances the stream.
            reader.ReadString(Encoding.ASCII, node, PasswordSize, "密码", "64字节密码", null, parentId);
        }
        #endregion
    }
}

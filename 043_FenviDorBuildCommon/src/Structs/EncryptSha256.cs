/*
 * Parses a user-password field of 32 ASCII bytes, the length of a SHA-256 digest, running base
 * setup first at top level.
 */
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    public partial class EncryptSha256 : StructBase
    {


        #region impl IStructBase
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }

            // The length is fixed at 32 bytes, so whatever follows in the stream starts 32 bytes
            // after this field.
            reader.ReadString(Encoding.ASCII, node, 32, "用户密码", "32字节密码", null, parentId);
        }
        #endregion
    }
}

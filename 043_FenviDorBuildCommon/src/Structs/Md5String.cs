/*
 * Reads a stored MD5 password as a raw byte field of Md5String.PasswordSize bytes. Only a root
 * read calls the base setup first.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class Md5String : StructBase
    {



        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            BinaryReaderExtension.ReadBytes(reader, node, Md5String.PasswordSize, "_data","_data", "MD5码密码", parentId);
        }
    }
}

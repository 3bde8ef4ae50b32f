/*
 * Reads one fixed block of PasswordSize raw bytes into node.
 */
using System.IO;
using FenviDor.Build.Common.Interfaces;
using FenviDor.Build.Common.BaseStructs;

namespace FenviDor.Build.Common.Structs
{
    internal class Md5String : StructBase
    {
        /// <summary>
        /// The constructor's buffer and the read length both come from this constant, so changing
        /// it changes both together.
        /// </summary>
        private const int PasswordSize = 32;

        public byte[] _data;
        public Md5String()
        {
            _data = new byte[PasswordSize];
        }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadBytes(node, PasswordSize, "_data", "_data", "MD5码密码");
        }
    }
}

/*
 * Reads a 32-byte SHA-256 password field and shows it in the node as a 32-byte ASCII string; the
 * constructor allocates a matching 32-byte _pswd buffer.
 */
using System.IO;
using WindowsFormsApplication1.Structs.Basic;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// SHA-256 加密密码(32字节)
    /// </summary>
    class EncryptSha256:StructBase
    {
        /// <summary>
        /// 密码(采用SHA-256算法进行加密编辑密码,用户可以自己填写)
        /// </summary>
        public byte[] _pswd;

        public EncryptSha256()
        {
            _pswd=new byte[32];
        }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadString(System.Text.Encoding.ASCII, node, 32, "用户密码", "32字节密码");
        }
    }
}

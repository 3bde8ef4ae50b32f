/*
 * Holds a 64-byte ASCII password. Setting Password stores the text and rebuilds _data as its
 * 64-byte ASCII form, while GenerateStructNode reads 64 bytes from the stream as an ASCII string
 * node.
 */
using System.IO;
using FenviDor.Build.Common;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 加密密码(64字节)
    /// </summary>
    class EncryptPassword:StructBase
    {
        private string _password;
        /// <summary>
        /// 密码(最大64个英文字符)
        /// </summary>
        public string Password 
        {
            get { return _password; }
            set
            {
                // Null is stored as an empty string, so GetAsciiBytes always receives a string;
                // _data is refreshed only through this setter.
                _password = value??string.Empty;
                _data = _password.GetAsciiBytes(PasswordSize);
            }
        }
        /// <summary>
        /// 加密密码的原始数据(最长为64字节)
        /// </summary>
        private byte[] _data;
        /// <summary>
        /// 密码大小
        /// </summary>
        const int PasswordSize = 64;

        public EncryptPassword()
        {
            _data= new byte[PasswordSize];
        }
        
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadString(System.Text.Encoding.ASCII, node, PasswordSize, "密码", "64字节密码");
        }
    }
}

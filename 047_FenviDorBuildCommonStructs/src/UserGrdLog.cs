/*
 * Represents a user group entry: a 32-bit flag holding an enable bit and a level id, followed by
 * an 8-byte ASCII password. The Password property keeps the string and its byte form _pswd
 * together. GenerateStructNode reads the same two fields from a stream and explains the flag.
 */
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    internal class UserGrdLog : StructBase
    {
        #region 描述用户组的结构

        /// <summary>
        /// 使能_flag相应标志,bit0-(ON表示启用),bit8~15(等级ID)
        /// </summary>
        public UInt32 _flag;

        public string Password
        {
            get { return _password; }
            set
            {
                // Null is stored as an empty string, and _pswd is rebuilt from the string on every
                // set, so the two stay in step.
                _password = value ?? string.Empty;
                _pswd = _password.GetAsciiBytes(PasswordSize);
            }
        }

        private const int PasswordSize = 8;

        private string _password;

        private byte[] _pswd;

        #endregion
        public UserGrdLog()
        {
            // _pswd starts as eight zero bytes so it exists before Password is ever set; _password
            // itself stays null until then.
            _pswd = new byte[PasswordSize];
        }

        public override void GenerateStructNode(BinaryReader reader, StructNode node,
            GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            FieldItem<uint> flagItem = reader.ReadUInt32(node, "_flag", "_flag",
                "//bit0-(ON表示启用)\r\n" +
                    "//bit8~15(等级ID)");
            ExplainFlag(flagItem);
            reader.ReadString(Encoding.ASCII, node, PasswordSize, "密码", "8字节密码");
        }

        private static void ExplainFlag(FieldItem<uint> flagItem)
        {
            var value = flagItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(value.GetHexStr());
            sb.AppendLine((value & 0x01) == 0x01 ? "bit0:启用" : "bit0:未启用");
            // Example: 0x0301 has bit 0 set, so the group is enabled, and its level is (0x0301 >>
            // 8) & 0xFF = 3. Other bits are not reported.
            sb.Append("等级ID为:" + ((value >> 8) & 0xFF));
            flagItem.Explanation = sb.ToString();
        }
    }
}

using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    internal class UserAuthLog : StructBase
    {
        /// <summary>
        /// flag bit0-(ON表示启用)
        /// </summary>
        public UInt32 _flag;

        public string Password
        {
            get { return _password; }
            set
            {
                _password = value ?? string.Empty;
                _pswd = _password.GetAsciiBytes(PasswordSize);
            }
        }

        /// <summary>
        /// 用户名
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (Encoding.Default.GetBytes(value).Length > NameSize)
                {
                    throw new ArgumentException("Name不能大于" + NameSize);
                }
                _name = value;
            }
        }

        private string _name;

        private const int NameSize = 32;

        private string _password;

        private const int PasswordSize = 8;

        /// <summary>
        /// 用户密码8字节
        /// </summary>
        private byte[] _pswd;

        /// <summary>
        /// 权限标志,bit0~bit31-ON表示具有对应权限(最多32级)
        /// </summary>
        public UInt32 _authVal;

        /// <summary>
        /// 无操作时自动注销的时间(单位分)
        /// </summary>
        public UInt32 _escTm;

        /// <summary>
        /// UserAuthLog
        /// </summary>
        public UserAuthLog()
        {
            _pswd = new byte[PasswordSize];
        }

        /// <summary>
        /// 生成结构类型对应的弹出节点
        /// </summary>
        /// <param name="node">要填充的节点</param>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt32(node, "_flag", "_flag", "bit0-(ON表示启用)");
            reader.ReadString(node, NameSize, "_name", "用户名");
            reader.ReadString(Encoding.ASCII, node, PasswordSize, "密码", "8字节密码");
            FieldItem<uint> authValItem = reader.ReadUInt32(node, "_authVal", "权限标志",
                "权限标志,bit0~bit31-ON表示具有对应权限(最多32级)");
            ExplainAuthVal(authValItem);
            reader.ReadUInt32(node, "_escTm", "无操作时自动注销的时间(单位分)",
                "无操作时自动注销的时间(单位分)");
        }

        /// <summary>
        /// 解释权限值
        /// </summary>
        private static void ExplainAuthVal(FieldItem<uint> valItem)
        {
            uint value = valItem.Value;
            var sb = new StringBuilder();
            sb.Append("authVal: ");
            sb.AppendLine(value.GetHexStr());
            for (int i = 0; i < NameSize; i++)
            {
                if (((value >> i) & 0x01) == 0x01)
                {
                    sb.AppendLine("bit" + i + ":权限" + (i + 1) + ":ON");
                }
            }
            valItem.Explanation = sb.ToString();
        }
    }
}

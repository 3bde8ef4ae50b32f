using System;
using System.IO;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 工程保护
    /// </summary>
    [Serializable]
    class ProjectProtection : StructBase
    {
        //_flag 4 标志
        /// <summary>
        /// 标志
        /// bit0(启用工程点击保护)
        /// bit1(启用识别码保护)
        /// </summary>
        public UInt32 _flag;
        //_inputIdCodeWinNo 4 识别码输入窗口号
        public UInt32 _inputIdCodeWinNo;
        //_idCode 32 加密识别码(类似用户密码)
        public EncryptSha256 _idCode;

        public ProjectProtection()
        {
            _idCode = new EncryptSha256();
        }

        /// <summary>
        /// _idCode is shown only as 32 raw bytes; nothing is decoded from it.
        /// </summary>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            //_flag	AB20	4	bit(0)  
            reader.ReadUInt32(node, "_flag", "bit(0)", "bit(0)");
            //_inputIdCodeWinNo	AB24	4	识别码输入窗口号
            reader.ReadUInt32(node, "_inputIdCodeWinNo", "识别码输入窗口号", "识别码输入窗口号");
            //_idCode	AB28	32	加密识别码(类似用户密码)
            reader.ReadBytes(node, 32, "_idCode", "加密识别码(类似用户密码)");
        }
    }
}

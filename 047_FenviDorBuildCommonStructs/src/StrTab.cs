using System;
using System.Text;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 字符串表
    /// </summary>
    [Serializable]
    class StrTab : StructBase
    {
        //_flag	    4	 保留填零
        public UInt32 _flag;
        //_nStr	    4	 字符串个数
        public UInt32 _nStr;
        //_nByte	4	 总长度必须是4的倍数,不足用字节0补齐
        public UInt32 _nByte;
        /// <summary>
        /// _nByte为_buf的字节数
        /// _buf	_nByte	字符串缓冲区,记录所有字符串,UTF8编码,每个字符串以0结尾 存储方式:低地址->高地址,尾部不足的字节补0
        /// </summary>
        public char[] _buf;
        /// <summary>
        /// _nStr个无符号整数(每个单位为32位),即_nStr个字符串的偏移量
        /// _offset	4*n	字符串在_buf数组的字节偏移
        /// </summary>
        public uint[] _offset;

        /// <summary>
        /// _nByte is read before the buffer because it fixes the buffer length, and _nStr is read
        /// before the offsets because it fixes their count; both are cast to int, so values above
        /// int.MaxValue become negative.
        /// </summary>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            //_flag	    4	 保留填零
            reader.ReadUInt32(node, "_flag", "_flag", "保留填零");
            //_nStr	    4	 字符串个数
            var nStrField = reader.ReadUInt32(node, "_nStr", "字符串个数", "字符串个数");
            //_nByte	4	 总长度必须是4的倍数,不足用字节0补齐
            var nByteField = reader.ReadUInt32(node, "_nByte", "总长度必须是4的倍数,不足用字节0补齐", "总长度//必须是4的倍数,不足用字节0补齐");
            //_buf	_nByte	字符串缓冲区
            reader.ReadString(Encoding.UTF8, node, (int)nByteField.Value, "_buf", "_buf", "记录所有字符串,UTF8编码,每个字符串都以字节0结尾");
            //_offset	4*n	字符串在_buf数组的字节偏移
            reader.ReadUInt32Array(node, (int)nStrField.Value, "_offset", "_offset", "字符串在_buf数组的字节偏移");
        }
    }
}

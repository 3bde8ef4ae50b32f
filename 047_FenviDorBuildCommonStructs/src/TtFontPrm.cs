/*
 * Reads a vector font parameter entry: a 32-bit flag followed by a fixed 32-byte file name decoded
 * with Encoding.Default.
 */
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 矢量字体 注1:_name是对应ID的矢量字体文件名
    /// </summary>
    internal class TtFontPrm : StructBase
    {
        public UInt32 _flag;

        private string _name;

        public string Name
        {
            get { return _name; }
            set
            {
                // The length is checked in encoded bytes, not characters, so the limit matches the
                // 32-byte slot. A 32-byte name passes, 33 bytes throws, and multi-byte characters
                // count more than once. A null value throws from GetBytes before the check is
                // reached.
                if (Encoding.Default.GetBytes(value).Length > NameSize)
                {
                    throw new ArgumentException("Name不能大于" + NameSize);
                }
                _name = value;
            }
        }

        /// <summary>
        /// 文件名
        /// </summary>
        private const int NameSize = 32;

        /// <summary>
        /// 生成结构类型对应的弹出节点
        /// </summary>
        /// <param name="node">要填充的节点</param>
        public override void GenerateStructNode(BinaryReader reader,
            StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            node.Description = "【注1】_name是对应ID的矢量字体文件名";
            reader.ReadUInt32(node, "_flag", "_flag");
            reader.ReadString(Encoding.Default, node, NameSize, "_name", "ttf文件名");
        }
    }
}

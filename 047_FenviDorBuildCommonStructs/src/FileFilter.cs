/*
 * Reads a file filter record: a 32-bit flag and a 256-byte extension list read in place.
 */
using FenviDor.Build.Common;
using System.IO;
using WindowsFormsApplication1.Structs.Basic;

namespace FenviDor.Build.Common.Structs
{
    class FileFilter : StructBase
    {
        /// <summary>
        /// 标记
        /// </summary>
        public uint _flag;
        /// <summary>
        /// 名称
        /// </summary>
        public byte[] _name;

        public FileFilter()
        {
            // The 256-byte buffer matches the count passed to ReadBytes below, and the two sizes
            // are kept equal by hand.
            _name=new byte[256];
        }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt32(node, "_flag", nameof(_flag));
            reader.ReadBytes(node, 256, "_name", "_name", "后缀名以*.xxx表示，多后缀用分号间隔(如*.bmp;*.png)");
        }
    }
}

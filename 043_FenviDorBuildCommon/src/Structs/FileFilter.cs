/*
 * Parses a file-filter record: a flag word followed by a 256-byte name field, with base setup
 * first at top level.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class FileFilter : StructBase
    {



        #region impl IStructBase
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }

            reader.ReadUInt32(node, "_flag", "_flag", null, null, parentId);
            // The 256 bytes are read raw, not decoded as a string. They hold patterns such as
            // *.bmp;*.png, with semicolons separating several extensions.
            reader.ReadBytes(node, 256, "_name", "_name", "后缀名以*.xxx表示，多后缀用分号间隔(如*.bmp;*.png)", parentId);
        }
        #endregion
    }
}

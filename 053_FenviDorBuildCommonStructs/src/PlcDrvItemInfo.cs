/*
 * Holds index, str_len and str_ptr and writes them as three 4-byte values, 12 bytes in total.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public class PlcDrvItemInfo:StructBase
    {
        public uint index;
        public uint str_len;
        public uint str_ptr;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            // Only WriteCore's output is produced; base.Write is not called here.
            WriteCore(writer, context);
        }

        private void WriteCore(System.IO.BinaryWriter writer, WriteContext context)
        {
            // Both writer and context are checked for null, and ArgumentNullException is thrown,
            // before any byte is written.
            if(writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            if(context == null)
            {
                throw new ArgumentNullException("context");
            }

            writer.Write(index);
            writer.Write(str_len);
            writer.Write(str_ptr);
        }
    }
}

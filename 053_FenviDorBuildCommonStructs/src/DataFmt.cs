/*
 * Writes a fixed 20-byte display format: the data flag, the format text padded or cut to 8 ASCII
 * bytes, and two 32-bit digit counts.
 */
using System;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 基本数据显示格式
    /// </summary>
    [Serializable]
    public partial class DataFmt : StructBase {

        public uint _datFlg;

        private string _fmt;
        private const int FormatSize = 8;

        public uint _nInts;
        public uint _nDecs;

        public string Fmt {
            get {
                return _fmt; 
            }
            set {
                // Non-ASCII characters still encode to one byte each, so this check limits the
                // text to 8 characters. A null value throws from GetBytes.
                if (Encoding.ASCII.GetBytes(value).Length > FormatSize) {
                    throw new ArgumentException("Format不能大于" + FormatSize.ToString());
                }
                _fmt = value;
            }
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context) {
            base.Write(writer, context);

            writer.Write(_datFlg);
            writer.Write(_fmt, FormatSize, Encoding.ASCII);
            writer.Write(_nInts);
            writer.Write(_nDecs);
        }
    }
}

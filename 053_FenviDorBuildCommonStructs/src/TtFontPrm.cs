/*
 * Holds a font parameter record and writes it as the flag, then the name with a size of 32 in the
 * system default encoding.
 */
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TtFontPrm : StructBase
    {
        public uint _flag;
        private string _name;
        private const int NameSize = 32;

        public string Name
        {
            get { return _name; }
            set
            {
                // Counts encoded bytes, not characters, so a name of exactly 32 bytes passes and
                // one of 33 throws. A null value makes GetBytes throw.
                if (Encoding.Default.GetBytes(value).Length > NameSize)
                {
                    throw new ArgumentException("Name不能大于" + NameSize);
                }
                _name = value;
            }
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            writer.Write(_flag);
            writer.Write(_name, NameSize, Encoding.Default);
        }
    }
}

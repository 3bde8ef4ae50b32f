using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Recipient entry: flag, a 64-char array and two group mask words.
    /// </summary>
    [Serializable]
    public partial class TRecipientInf : StructBase
    {
        public uint _flag;
        public char[] _email;
        public uint[] _groupMask;

        public TRecipientInf()
        {
            _email = new char[64];
            _groupMask = new uint[2];
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            writer.Write(_flag);
            // BinaryWriter encodes chars with its own encoding, so the byte length can differ from
            // 64.
            writer.Write(_email);
            writer.Write(_groupMask);
        }
    }
}

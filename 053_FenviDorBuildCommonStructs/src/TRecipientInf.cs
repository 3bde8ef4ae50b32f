/*
 * Writes a recipient entry inline: the flag, the _email characters as fixed-width UTF-8, and the
 * _groupMask array.
 */
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TRecipientInf : StructBase
    {
        public uint _flag;
        public char[] _email;
        public uint[] _groupMask;

        public TRecipientInf()
        {
            // The byte width written for the address is _email.Length, so replacing this array
            // with one of another length changes the record size.
            _email = new char[64];
            _groupMask = new uint[2];
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            writer.Write(_flag);
            // Written as UTF-8, padded or cut to exactly 64 bytes.
            writer.Write(new string(_email), _email.Length, Encoding.UTF8);
            writer.Write(_groupMask);
        }
    }
}

/*
 * Serializes project protection settings inline: _flag, _inputIdCodeWinNo, and an EncryptSha256 id
 * code written through its context-aware overload.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class ProjectProtection:StructBase
    {
        public uint _flag;
        public uint _inputIdCodeWinNo;
        public EncryptSha256 _idCode;

        /// <summary>
        /// _idCode is created up front, so a new instance hands a non-null one to Write.
        /// </summary>
        public ProjectProtection()
        {
            _idCode = new EncryptSha256();
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            writer.Write(_flag);
            writer.Write(_inputIdCodeWinNo);
            writer.Write(_idCode, context);
        }
    }

}

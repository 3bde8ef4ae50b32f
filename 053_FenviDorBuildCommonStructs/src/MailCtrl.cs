using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Mail settings: fixed 64-char text fields, port, then state, return and recipient references.
    /// </summary>
    [Serializable]
    public partial class MailCtrl : StructBase
    {
        public uint _flag;
        public char[] _smtpServer;
        public int _port;
        public char[] _account;
        public char[] _password;
        public char[] _senderName;
        public char[] _senderAddr;
        public Var _state;
        public Var _return;
        public TRecipientInfOffsTab _recipients;

        public MailCtrl()
        {
            // Each char array is written whole, so its length fixes that field's size.
            _smtpServer = new char[64];
            _account = new char[64];
            _password = new char[64];
            _senderName = new char[64];
            _senderAddr = new char[64];
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            // Each text field is encoded as UTF-8 and padded or cut to exactly its char count in
            // bytes.
            writer.Write(new string(_smtpServer), _smtpServer.Length, Encoding.UTF8);
            // Port lies inline between server and account.
            writer.Write(_port);
            writer.Write(new string(_account), _account.Length, Encoding.UTF8);
            writer.Write(new string(_password), _password.Length, Encoding.UTF8);
            // The builder already stores the sender name as UTF-8 bytes, one byte per char, so
            // each char is written as that one byte.
            foreach (char c in _senderName)
            {
                writer.Write((byte)c);
            }
            writer.Write(new string(_senderAddr), _senderAddr.Length, Encoding.UTF8);
            refWriter.AddReference(_state, context);
            refWriter.AddReference(_return, context);
            // Recipient table is the last slot.
            refWriter.AddReference(_recipients, context);
            refWriter.WriteReferences();
        }
    }
}

using System;
using System.IO;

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
            // Chars go through the writer's encoding; non-ASCII content may take more than one
            // byte each.
            writer.Write(_smtpServer);
            // Port lies inline between server and account.
            writer.Write(_port);
            writer.Write(_account);
            writer.Write(_password);
            writer.Write(_senderName);
            writer.Write(_senderAddr);
            refWriter.AddReference(_state, context);
            refWriter.AddReference(_return, context);
            // Recipient table is the last slot.
            refWriter.AddReference(_recipients, context);
            refWriter.WriteReferences();
        }
    }
}

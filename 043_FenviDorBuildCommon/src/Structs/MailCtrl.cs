/*
 * Reads mail-server settings: a flag, the SMTP server, an int port, then account, password, sender
 * name and sender address, each string a fixed 64-length field. These are followed by relative
 * references to the send-state register, the server-reply register and the recipient table.
 */
using FenviDor.Build.Common.Structs;
using System;

namespace FenviDor.Build.Common.Structs
{
	public partial class MailCtrl : StructBase
	{
		// uint

		// char * 64

		// int

		// char * 64

		// char * 64

		// char * 64

		// char * 64

		// Var

		// Var

		// TRecipientInfOffsTab


        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
			// Only the three trailing references use it: _state gets 0, _return 1 and _recipients
			// 2.
			int index = 0;
			if (string.IsNullOrEmpty(parentId))
			{
				base.GenerateStructNode(reader, node, context, null);
			}
			else
			{
				// Taken before _flag so the three references below are read relative to the struct
				// start, not to a position inside the string fields.
				this.StartReadPosition = reader.BaseStream.Position;
			}

			reader.ReadUInt32(node, "_flag", "_flag", "//bit0(服务器需要验证) //bit8~9(加密类型0-无,1-)", null, parentId);
            BinaryReaderExtension.ReadString(reader, node, 64, "_smtpServer", "_smtpServer", "//服务器", parentId);
			reader.ReadInt32(node, "_port", "_port", "端口号", parentId);

            BinaryReaderExtension.ReadString(reader, node, 64, "_account", "_account", "//账号", parentId);

            BinaryReaderExtension.ReadString(reader, node, 64, "_password", "_password", "//密码", parentId);

            BinaryReaderExtension.ReadString(reader, node, 64, "_senderName", "_senderName", "//发件人名称", parentId);

            BinaryReaderExtension.ReadString(reader, node, 64, "_senderAddr", "_senderAddr", "//发件地址", parentId);

			reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_state", "发送状态（0表示不使用）", "->Var", "发送状态（0表示不使用）",null,parentId,index++);

            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(),"_return", "服务器返回信息", "->Var","服务器返回信息", null, parentId, index++);

            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new TRecipientInfOffsTab(), "_recipients", "收件人管理", "->TRecipientInfOffsTab", "收件人管理", null, parentId, index++);
			
        }
    }
}

/*
 * Reads a remote connection record: a UInt32 flag whose bits 0–3 select IP address or FLNK
 * service. Three Var sub-records follow for IP address, port and target LNK number, each read
 * through ReadRelativeData with a new Var. The flag is stored with its legend and is not decoded
 * here.
 */
using System;
using Torvoto.Core.Useful;

namespace FenviDor.Build.Common.Structs
{
	class RemotePrm : StructBase
	{
		public UInt32 Flag { get; set; }

		public Var Ip { get; set; }

		public Var Port { get; set; }

		public Var Lnk { get; set; }

		/// <summary>
		/// 从二进制流中读取所在节点的成员数据。
		/// </summary>
		/// <param name="reader">提供二进制流的读取器</param>
		/// <param name="node">所要操作的配置项描述节点</param>
		/// <param name="context">数据生成上下文</param>
		public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context)
		{
			base.GenerateStructNode(reader, node, context);

			reader.ReadUInt32(node, "_flag", "_flag", "bit0~3(连接方式)-(0-IP地址,1-FLNK服务)");

			//里面存放的全是从属数据
			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new Var();
			}, "_ip", "IP地址", "->Var");

			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new Var();
			}, "_port", "端口号", "->Var");

			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new Var();
			}, "_lnk", "目标LNK号", "->Var");
		}
	}
}

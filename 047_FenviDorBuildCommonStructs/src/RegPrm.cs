/*
 * Reads a register parameter record field by field and decodes its flag into a readable
 * explanation. It also registers search information for the server ID and the communication port.
 * The port's search entry depends on the server ID value, so the server ID must be read before
 * InitSearchComInfo runs. The fields read here total 24 bytes, six DWORDs, the initial count the
 * flag's low byte documents.
 */
using System;
using System.Linq;
using System.Text;
using Torvoto.Core.Useful;
using System.Globalization;

namespace FenviDor.Build.Common.Structs
{
	internal class RegPrm : StructBase
	{
		public UInt32 _flag;

        public UInt16 Flag2 { get; set; }

		public UInt16 _serverId;

		public UInt16 _portNo;
		public Byte _plcNo;
		public Byte _regType;
		public UInt16 _regId;

		public UInt16 _width;
        public UInt32 _addr;
		public UInt16 _subRegId;
		public UInt16 _subAddr;

		/// <summary>
		/// 从二进制流中读取所在节点的成员数据。
		/// </summary>
		/// <param name="reader">提供二进制流的读取器</param>
		/// <param name="node">所要操作的配置项描述节点</param>
		/// <param name="context">数据生成上下文</param>
		public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context)
		{
			base.GenerateStructNode(reader, node, context);

			node.Description = "详细信息请看文档1.23  RegPrm";

			//flag
			var flag = reader.ReadUInt32(node, "_flag", "_flag", "//bit0~7(结构体占有的DWORD数)-(初始为6)\r\n//bit8(大端存储模式)\r\n//bit10(变量标签是否为数组：0表示是数组，1表示不是数组)\r\n//bit15(BCD编码)\r\n//bit16~bit23(优先级)\r\n//bit31(配方绝对地址)");

			ExplainFlag(flag);

            //flag2
            reader.ReadUInt16(node, "_flag2", "补齐双字，填零");

            //serverID
		    var serverId = reader.ReadUInt16(node, "_serverId", "服务器ID号");
		    // The serverId field item is kept because InitSearchComInfo checks its value below.
		    SearchHelper.InitSearchAddressInfo(serverId);

			//comInfo
		    var comInfo = reader.ReadUInt16(node, "_portNo", "通讯端口号",
		                                                 "通讯端口号（本地端口号为0xFF）");
		    InitSearchComInfo(comInfo, serverId);

			//plcno
			reader.ReadByte(node, "_plcNo", "站号");

            //regType
			reader.ReadByte(node, "_regType", "寄存器位宽", "寄存器位宽（低半字节）和编址方式（高半字节）：0、1、2、4");			

			//regId
			reader.ReadUInt16(node, "_regId", "寄存器类型码");

			//寄存器个数
			reader.ReadUInt16(node, "_width", "寄存器个数");

			//dev地址
            reader.ReadUInt32(node, "_addr", "地址");

			//subRegId
			reader.ReadUInt16(node, "_subRegId", "寄存器子类型", "寄存器子类型（无子地址填0xFFFF）");
			 
			//subAddr
			reader.ReadUInt16(node, "_subAddr", "寄存器子地址", "寄存器子地址（无子地址填0xFFFF");			
		}

		/// <summary>
		/// 解释flag
		/// </summary>
		/// <param name="flagItem"></param>
		private static void ExplainFlag(FieldItem<UInt32> flagItem)
		{
			var flag = flagItem.Value;
			
			var sb = new StringBuilder();
			// Example: flag 0x80010106 yields DWORD count 6, big-endian yes, array yes, BCD no,
			// priority 1 and recipe absolute address yes.
			sb.Append("结构体占有的DWORD数:");
			sb.AppendLine((flag & 0xFF).ToString(CultureInfo.InvariantCulture));

			sb.Append("大端存储模式:");
			sb.AppendLine(((flag >> 8 & 1) == 1) ? "是" : "否");

			sb.Append("变量标签是否为数组:");
			// bit10 is inverted: set means not an array, clear means array.
			sb.AppendLine(((flag >> 10 & 1) == 1) ? "否" : "是");

			sb.Append("BCD编码:");
			sb.AppendLine(((flag >> 15 & 1) == 1) ? "是" : "否");

			sb.Append("优先级:");
			sb.AppendLine((flag >> 16 & 0xFF).ToString(CultureInfo.InvariantCulture));

			sb.Append("配方绝对地址:");
			sb.AppendLine((((flag >> 31) & 1) == 1) ? "是" : "否");

			flagItem.Explanation = sb.ToString();
		}

		#region Search

		/// <summary>
		/// Adds a Com search entry for the port only when the server ID is 0 and the port is not
		/// 0xFF, the local-port marker. Null items throw ArgumentNullException. Example: server 0
		/// with port 2 adds Com 2, while server 1 or port 0xFF adds nothing.
		/// </summary>
		private static void InitSearchComInfo(FieldItem<UInt16> fieldItem, FieldItem<UInt16> searchField )
		{
			if (fieldItem == null)
			{
				throw new ArgumentNullException("fieldItem");
			}

            if (searchField == null)
            {
                throw new ArgumentNullException("searchField");
            }

		    if (searchField.Value != 0)
		    {
		        return;
		    }

            if (fieldItem.Value < 0 || fieldItem.Value == 0xff)
		    {
		        return;
		    }

			fieldItem.SearchInfos.Add(new SearchInfo<UInt16>( SearchType.Com, fieldItem.Value));
		}

		#endregion
	}
}

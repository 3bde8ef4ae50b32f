/*
 * Reads a 24-byte register parameter record: the flag, a padding half-word, server id, port,
 * station, a width/addressing byte, register type, count, 32-bit address, subtype and sub-address.
 * That size matches the 6 DWORDs the flag documents as the initial value of its bits 0~7. On a
 * root parse it also explains the flag bits and registers search information. That means an
 * address search keyed on the server id and, for serial ports, a Com search keyed on the port
 * number.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using FenviDor.Build.Common.Structs;
using System.Text;
using System.Globalization;
namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 寄存器参数类
    /// </summary>
    public partial class RegPrm : StructBase
    {
        /// <summary>
        /// 服务器ID
        /// </summary>
        /// <summary>
        ///  通讯端口号
        /// </summary>
        /// <summary>
        ///  站号
        /// </summary>
        /// <summary>
        ///  寄存器位宽 
        /// </summary>
        /// <remarks>
        ///  寄存器位宽（低半字节）和编址方式（高半字节）：0、1、2、4
        /// </remarks>

        /// <summary>
        /// 寄存器类型
        /// </summary>
        /// <summary>
        /// 寄存器个数
        /// </summary>
        /// <summary>
        /// 寄存器地址
        /// </summary>
        /// <summary>
        ///  寄存器子类型
        /// </summary>
        /// <summary>
        ///  寄存器子地址
        /// </summary>

        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // 只有创建根节点的时候做以下操作  
            if (String.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
                node.Description = "详细信息请看文档1.23  RegPrm";
            }

            var flagItem = reader.ReadUInt32(node, "_flag", "_flag", "//bit0~7(结构体占有的DWORD数)-(初始为6)\r\n//bit8(大端存储模式)\r\n//bit10(变量标签索引所在位置是否为数组：0表示是数组，1表示不是数组)\r\n//bit11~bit14(变量标签索引所在位置)\r\n//bit15(BCD编码)\r\n//bit16~bit23(优先级)\r\n//bit31(配方绝对地址)", null, parentId);

            if (String.IsNullOrEmpty(parentId))
            {
                ExplainFlag(flagItem);
            }
            // 补齐双字
            reader.ReadUInt16(node, "_flag2", "补齐双字，填零", null, parentId);

            // 服务器ID
            var serverIdItem = reader.ReadUInt16(node, "_serverId", "服务器ID号", null, parentId);
            // 根据服务器ID初始化查询信息， 只有创建根节点的时候做以下操作
            if(String.IsNullOrEmpty(parentId))
            {
                SearchHelper.InitSearchAddressInfo(serverIdItem);
            }
            // 通讯端口号
            FieldItem<ushort> portNo = reader.ReadUInt16(node, "_portNo", "通讯端口号", "通讯端口号（本地端口号为0xFF）", parentId);
            // 根据端口号初始化串口查询信息， 只有创建根节点的时候做以下操作
            if (String.IsNullOrEmpty(parentId))
            {
                // Needs both the port and the server id items, because the serial-port search is
                // set up only for server id 0.
                InitSearchComInfo(portNo, serverIdItem);
            }
            
            // 站号
            reader.ReadByte(node, "_plcNo", "站号", null, parentId);
            // 寄存器位宽
            reader.ReadByte(node, "_regType", "寄存器位宽", "寄存器位宽（低半字节）和编址方式（高半字节）：0、1、2、4", parentId);

            // 寄存器类型
            reader.ReadUInt16(node, "_regId", "寄存器类型码", null, parentId);
            // 寄存器个数
            reader.ReadUInt16(node, "_width", "寄存器个数", null, parentId);
            
            // 寄存器地址
            reader.ReadUInt32(node, "_addr", "地址", null, null, parentId);

            // 寄存器子类型码
            reader.ReadUInt16(node, "_subRegId", "寄存器子类型", "寄存器子类型（无子地址填0xFFFF）", parentId);

            // 寄存器子地址
            reader.ReadUInt16(node, "_subAddr", "寄存器子地址", "寄存器子地址（无子地址填0xFFFF", parentId);
        }

        /// <summary>
        /// Writes one line per decoded field: DWORD count (bits 0–7), big-endian (bit8), array flag
        /// (bit10, inverted so 1 prints 否), BCD (bit15), priority (bits 16–23) and absolute recipe
        /// address (bit31). Bits 11–14 are not decoded. For v = 0x00030106 it reports 6 DWORDs,
        /// big-endian 是 and priority 3.
        /// </summary>
        static void ExplainFlag(FieldItem<uint> flagItem)
        {
            uint v = flagItem.Value;
            StringBuilder desc = new StringBuilder();
            desc.Append("结构体占有的DWORD数:");
            desc.AppendLine((v & 0xff).ToString(CultureInfo.InvariantCulture));
            desc.Append("大端存储模式:");
            desc.AppendLine((v >> 8 & 1) == 1 ? "是" : "否");
            desc.Append("变量标签是否为数组:");
            desc.AppendLine((v >> 10 & 1) == 1 ? "否" : "是");
            desc.Append("BCD编码:");
            desc.AppendLine((v >> 15 & 1) == 1 ? "是" : "否");
            desc.Append("优先级:");
            desc.AppendLine((v >> 16 & 0xff).ToString(CultureInfo.InvariantCulture));
            desc.Append("配方绝对地址:");
            desc.AppendLine((v >> 31 & 1) == 1 ? "是" : "否");
            flagItem.Explanation = desc.ToString();
        }
        
        // 初始化串口查询信息
        static void InitSearchComInfo(FieldItem<ushort> fieldItem, FieldItem<ushort> searchField)
        {
            // Both items are required, and a null in either one is rejected before any value is
            // read.
            if (fieldItem == null)
            {
                throw new ArgumentNullException("fieldItem");
            }
            if (searchField == null)
            {
                throw new ArgumentNullException("searchField");
            }
            // Only server id 0 gets a Com search entry; any other server id leaves the port item
            // unchanged.
            if (searchField.Value != 0)
            { // 只有 serverId为0的串口可用
                return;
            }
            // 0xFF is the value the port field documents for the local port, so it gets no Com
            // search entry. For example, server id 0 with port 2 adds a Com search for 2.
            if (fieldItem.Value < 0 || fieldItem.Value == 0xff)
            { // 无效串口号
                return;
            }
            
            fieldItem.SearchInfos.Add(
                new SearchInfo<ushort>(SearchType.Com, fieldItem.Value));
        }
    }
}

/*
 * Parses expiry-reminder settings from a binary stream into a StructNode, one field after another
 * in stored order. The fields are a flag word, a producer code of CodeSize, a five-part first
 * deadline, a tip text of TipSize, and three UInt16 timing values. The last field is a Var reached
 * through relative data. A top-level call, with no parentId, starts through the base method. A
 * nested call only records its own start position.
 */
using System;
using System.IO;
using System.Text;
using FenviDor.Build.Common;

namespace FenviDor.Build.Common.Structs
{
    public partial class Instalment : StructBase
    {
        //bit1(到期后，允许关闭提示窗口)
        //bit2(系统时间保护)
        //bit3(启用通知)
        //[15]第一期到期时间：[0]-年，[1]-月，[2]-日，[3]-时，[4]-分




        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context);
            }
            else
            {
                // This is taken before the first read because the ReadRelativeData call at the end
                // receives StartReadPosition to locate the _notify data.
                StartReadPosition = reader.BaseStream.Position;
            }
            reader.ReadUInt32(node, "_flag", "_flag", "//bit0(启用提示)\r\n//bit1(到期后，允许关闭提示窗口)\r\n//bit2(系统时间保护)\r\n//bit3(启用通知)", parentId: parentId);
            reader.ReadString(node, CodeSize, "_producerCode", "_producerCode", "厂商码", parentId: parentId);
            reader.ReadUInt16Array(node, 5, "_firstDeadline", "_firstDeadline", "第一期到期时间：[0]-年，[1]-月，[2]-日，[3]-时，[4]-分",
                parentId: parentId);
            reader.ReadString(node, TipSize, "_tooltip", "提示信息", parentId: parentId);
            reader.ReadUInt16(node, "_reminder", "_reminder", "//到期前几天开始提示(单位：天)", parentId: parentId);
            reader.ReadUInt16(node, "_interval", "_interval", "///提示窗口间隔时间(单位：分钟)", parentId: parentId);
            reader.ReadUInt16(node, "_maxTimespan", "_maxTimespan", "//最大修改时间跨度(单位：分钟)", parentId: parentId);
            // The _notify value is built as a Var. Its currentId is fixed at 0 because this is the
            // only sub-structure read here.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_notify", "通知寄存器", "->Var", "通知寄存器",
                parentId: parentId, currentId: 0);
        }
    }    
}

/*
 * Reads a remote-connection record: a flag whose bits 0~3 select IP address or FLNK service, then
 * three relative Var references for IP, port and target LNK number, with ordinals 0, 1 and 2.
 */
using System;
using FenviDor.Build.Common.Structs;
using System.Windows;
namespace FenviDor.Build.Common.Structs
{
    public partial class RemotePrm : StructBase
    {



        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int resultIndex = 0;

            if (String.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                // On a nested parse, the record start is captured before the flag is read, so all
                // three offsets are measured from the first byte of this record.
                this.StartReadPosition = reader.BaseStream.Position;;
            }

            reader.ReadUInt32(node, "_flag", "_flag", "bit0~3(连接方式)-(0-IP地址,1-FLNK服务)", null, parentId);

            // 生成IP地址
            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () => 
                {
                    return new Var();
                },
                "_ip", "IP地址", "->Var", null, null, parentId, resultIndex++);

            // 生成端口号
            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () => 
                {
                    return new Var();
                },
                "_port", "端口号", "->Var", null, null, parentId, resultIndex++);
            
            // 生成目标LNK号
            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () => 
                {
                    return new Var();
                },
                "_lnk", "目标LNK号", "->Var", null, null, parentId, resultIndex++);
        }

    }

   }

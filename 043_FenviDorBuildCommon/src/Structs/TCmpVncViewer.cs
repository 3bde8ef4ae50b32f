/*
 * Decodes a VNC viewer component record: a raw flag word and an inline area rectangle come first.
 * Six structures follow, located relative to StartReadPosition: the server IP, port, password, and
 * control and status registers as Var entries, then display control as CondCtrl. Child ids run
 * from 0 for _rt to 6 for _dspCtrl.
 */
using System;
using System.IO;
using FenviDor.Spy.Common.Util;

namespace FenviDor.Build.Common.Structs
{
    public partial class TCmpVncViewer : StructBase
    {


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int currentId = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                this.StartReadPosition = reader.BaseStream.Position; //此时起始值为当前字段起始偏移位置
            }

            // Only the raw value is stored; no per-bit explanation is built for this flag, even
            // for a root record.
            reader.ReadUInt32(node, "_flag", "_flag", "//bit0", null, parentId);
            reader.ReadBaseData(node, context, () => new Rect(), "_rt", "区域", "->Rect", "区域", null, parentId, currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_ip", "服务器IP地址", "->Var", "服务器IP地址", null, parentId, currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_port", "端口号", "->Var", "端口号", null, parentId, currentId++);
            // As its description states, a value of 0 here means no password is used.
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_pswd", "字符串密码(0表示不使用密码)", "->Var", "字符串密码(0表示不使用密码)", null, parentId, currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_ctrl", "控制寄存器", "->Var", "控制寄存器", null, parentId, currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_status", "状态寄存器", "->Var", "状态寄存器", null, parentId, currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new CondCtrl(), "_dspCtrl", "显现控制", "->CondCtrl", null, null, parentId, currentId++);
        }
    }
}

/*
 * Reads an IP camera component record: a flag word, a rectangle, four picture ids, then relative
 * references to login strings, address and port values, status and control registers, a screenshot
 * trigger and output file, and display control. At top level each picture id is also registered
 * for picture search through SearchHelper. Child ids follow call order, so both the layout and the
 * numbering depend on this sequence.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class TCmpIpCamera : StructBase
    {








        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            var count = 0;
            if (string.IsNullOrEmpty(parentId))
                base.GenerateStructNode(reader, node, context, null);
            else
                StartReadPosition = reader.BaseStream.Position;

            reader.ReadUInt32(node, "_flag", "bit0~3(摄像头转动速度)-(1~10表示0.1~1.0)",
                "bit0~3(摄像头转动速度)-(1~10表示0.1~1.0)", parentId: parentId);
            reader.ReadBaseData(node, context, () => new Rect(), "_rt", "区域", "->Rect", "区域", parentId: parentId, currentId: count++);
            // Exactly four ids are read back to back, named _gIds[0] to _gIds[3]; none of them
            // consumes a child id.
            for (var i = 0; i < 4; i++)
            {
                var id = reader.ReadUInt32(node, $"_gIds[{i}]", "图片资源库条目ID号", "图片资源库条目ID号", parentId: parentId);
                // Registration happens only for a top-level read, so a camera nested in another
                // struct adds no picture search entries.
                if (string.IsNullOrEmpty(parentId))
                    SearchHelper.InitSearchPicInfo(id);
            }

            // Relative reads continue the counter after _rt, which is id 0: _user is 1, _pswd 2,
            // _ip 3, _port 4 and _rtsp 5.
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new AdvancedString(), "_user", "用户名", "->AdvancedString",
                "用户名", parentId: parentId, currentId: count++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new AdvancedString(), "_pswd", "密码", "->AdvancedString",
                "密码", parentId: parentId, currentId: count++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new AdvancedVar(), "_ip", "服务器IP地址(字符串)", "->AdvancedVar",
                "服务器IP地址(字符串)", parentId: parentId, currentId: count++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new AdvancedVar(), "_port", "端口号", "->AdvancedVar",
                "端口号", parentId: parentId, currentId: count++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new AdvancedString(), "_rtsp", "RTSP地址", "->AdvancedString",
                "RTSP地址", parentId: parentId, currentId: count++);

            // Status and control registers take ids 6 and 7, the screenshot trigger and file take
            // 8 and 9, and _dspCtrl ends at 10.
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_status", "状态字寄存器", "->Var",
                "状态字寄存器", parentId: parentId, currentId: count++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_ctrl", "控制字寄存器", "->Var",
                "控制字寄存器", parentId: parentId, currentId: count++);

            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_trigScreenshot", "触发截屏", "->Var",
                "触发截屏", parentId: parentId, currentId: count++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new OutputFile(), "_screenshotFile", "截屏文件", "->OutputFile ",
                "截屏文件", parentId: parentId, currentId: count++);

            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new CondCtrl(), "_dspCtrl", "显现控制", "->CondCtrl",
                "显现控制", parentId: parentId, currentId: count++);
        }
    }
}

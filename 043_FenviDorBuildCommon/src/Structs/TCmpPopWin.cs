/*
 * Reads a pop-up window component record into the node tree. It reads a flag word and an inline
 * Rect area, then six relative sub-structs: the window number, its attached control bar, the
 * trigger condition, display control, and variable position and size. Fields are read strictly in
 * stream order, and the start position follows the same top-level versus nested split as the other
 * component readers.
 */
namespace FenviDor.Build.Common.Structs
{
    using System.IO;

    public partial class TCmpPopWin : StructBase
    {


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // Counts only the sub-struct reads: _rt is 0, _winId 1, and so on up to _sz at 6.
            int codeExtCompStructRed = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                this.StartReadPosition = reader.BaseStream.Position;
            }

            // The flag's description documents only bit0, and no explanation text is built for it.
            reader.ReadUInt32(node, "_flag", "_flag", "//bit0\r\n", null, parentId, false, false);
            reader.ReadBaseData(node, context, () => new Rect(), "_rt", "区域", "->Rect", "区域", null, parentId, codeExtCompStructRed++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_winId", "弹出窗口号", "->Var", "弹出窗口号", null, parentId, codeExtCompStructRed++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new WinCtrBar(), "_ctrBar", "附带窗口控制条", "->WinCtrBar", "附带窗口控制条", null, parentId, codeExtCompStructRed++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new CondTrig(), "_trig", "触发条件", "->CondTrig", "触发条件", null, parentId, codeExtCompStructRed++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new CondCtrl(), "_dspCtrl", "显现控制", "->CondCtrl", "显现控制", null, parentId, codeExtCompStructRed++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_pos", "位置可变", "->Var", "位置可变", null, parentId, codeExtCompStructRed++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_sz", "尺寸可变", "->Var", "尺寸可变", null, parentId, codeExtCompStructRed++);
        }
    }
}

/*
 * Reads a pie-chart component record from the binary stream into a StructNode tree, one field at a
 * time in the record's fixed order. Scalar fields come from ReadUInt32 and ReadInt32, inline
 * sub-structs from ReadBaseData, and the rest from ReadRelativeData, which is given
 * StartReadPosition as its base. The parentId test decides whether the record is read as a
 * top-level node or as a child of another structure.
 */
namespace FenviDor.Build.Common.Structs
{
    using System.IO;

    public partial class TCmpPieChart : StructBase
    {


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // Running index passed to each sub-struct read and post-incremented, so scalar fields
            // take none: _rt gets 0, _arc 1, _frm 2, and so on up to _outputPercent at 7.
            int codeExtCompStructRed = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                // A nested read records the current stream offset as the record start, because the
                // relative fields below are read against StartReadPosition.
                this.StartReadPosition = reader.BaseStream.Position;
            }

            reader.ReadUInt32(node, "_flag", "_flag", "//bit0~1(形状)-(1-扇环形)\r\n//bit4~6(方向)-(4-顺时针,5-逆时针)\r\n//bit11(显示边框)\r\n//bit31(使用动态图形控制)", null, parentId, false, false);
            reader.ReadBaseData(node, context, () => new Rect(), "_rt", "区域", "->Rect", "区域", null, parentId, codeExtCompStructRed++);
            reader.ReadBaseData(node, context, () => new Arc(), "_arc", "_arc", "->Arc", "扇环形", null, parentId, codeExtCompStructRed++);
            reader.ReadInt32(node, "_scale", "_scale", "扇环内径与外径的比例, 范围为0~99,对应0%~99%的比例值,0表示扇形", parentId, false);
            reader.ReadBaseData(node, context, () => new TPen(), "_frm", "_frm", "->TPen", "边框色", null, parentId, codeExtCompStructRed++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new PieChnPrmOffsTab(), "_chInf", "_chInf", "->PieChnPrmOffsTab", "通道信息", null, parentId, codeExtCompStructRed++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_read", "_read", "->Var", "读地址", null, parentId, codeExtCompStructRed++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new CondCtrl(), "_dspCtrl", "显现控制", "->CondCtrl", "显现控制", null, parentId, codeExtCompStructRed++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new DynaGraphCtrl(), "_dyna", "_dyna", "->DynaGraphCtrl", "动态图形", null, parentId, codeExtCompStructRed++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_outputPercent", "_outputPercent", "->Var", "百分比写入寄存器", null, parentId, codeExtCompStructRed++);
        }
    }
}

/*
 * Reads a scale component record: a relative TCmpGraph header, an unexplained flag word, relative
 * minimum and maximum value variables, an inline Arc used for arc-shaped scales, and relative
 * scale information. The same parentId test as in the other component readers decides whether the
 * base reader runs or the current offset becomes the record start.
 */
namespace FenviDor.Build.Common.Structs
{
    using System.IO;

    public partial class TCmpScale : StructBase
    {


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int codeExtCompStructRed = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                this.StartReadPosition = reader.BaseStream.Position;
            }

            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new TCmpGraph(), "_graph", "_graph", "->TCmpGraph", null, null, parentId, codeExtCompStructRed++);
            reader.ReadUInt32(node, "_sclFlg", "_sclFlg", null, null, parentId, false, false);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_minVal", "最小值", "->Var", null, null, parentId, codeExtCompStructRed++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_maxVal", "最大值", "->Var", null, null, parentId, codeExtCompStructRed++);
            // Unlike the fields around it, _arc is read inline with ReadBaseData. It takes index
            // 3, between _maxVal (2) and _scl (4).
            reader.ReadBaseData(node, context, () => new Arc(), "_arc", "用于弧形刻度", "->Arc", null, null, parentId, codeExtCompStructRed++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new ScaleInf(), "_scl", "_scl", "->ScaleInf", null, null, parentId, codeExtCompStructRed++);
        }
    }
}

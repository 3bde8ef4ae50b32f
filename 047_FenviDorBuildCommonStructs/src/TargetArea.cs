/*
 * Reads a target-area record: a 32-bit flag with no decoded explanation, references to the
 * target-value and tolerance variables, and then the target-area brush through ReadBaseData. The
 * constructor pre-creates _objBrh, while _objVal and _delta are left unset.
 */
namespace FenviDor.Build.Common.Structs
{
    using System.IO;

    /// <summary>
    /// 目标区域
    /// </summary>
    internal class TargetArea: StructBase
    {
        public uint _flag;
        public Var _objVal;
        public Var _delta;
        public TBrush _objBrh;//目标区颜色

        public TargetArea()
        {
            _objBrh = new TBrush();
        }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node,context);
            
            reader.ReadUInt32(node, "_flag", "_flag");
            reader.ReadRelativeData(StartReadPosition, node, context,() => new Var(), "_objVal", "目标值", "->Var");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_delta", "误差值", "->Var");
            reader.ReadBaseData(node, context, () => new TBrush(), "_objBrh", "目标区颜色", "->TBrush");
        }
    }
}

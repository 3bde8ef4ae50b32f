using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Pie channel: flag, decimals, then the brush and the font inline.
    /// </summary>
    public partial class PieChnPrm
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
                StartReadPosition = reader.BaseStream.Position;
            }

            reader.ReadUInt32(node, "_flag", "_flag", null, null, parentId);
            reader.ReadUInt32(node, "_nDecs", "小数位数", null, null, parentId);
            reader.ReadBaseData(node, context, () => new TBrush(), "_brh", "画刷", "->TBrush", null, null, parentId, currentId++);
            reader.ReadBaseData(node, context, () => new TFont(), "_ft", "字体", "->TFont", null, null, parentId, currentId++);
        }
    }

    /// <summary>
    /// Offset table of the pie channels.
    /// </summary>
    public partial class PieChnPrmOffsTab
    {
        protected override string GetTypeName()
        {
            return "->PieChnPrm";
        }

        protected override PieChnPrm CreateObject()
        {
            return new PieChnPrm();
        }
    }
}

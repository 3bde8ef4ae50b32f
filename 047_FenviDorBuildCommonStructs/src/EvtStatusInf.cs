/*
 * Reads an event status entry: a flag, a relative link to its description text, and a fill brush
 * read in place.
 */
using FenviDor.Build.Common;
using System.IO;
using WindowsFormsApplication1.Structs.Basic;
namespace FenviDor.Build.Common.Structs
{
    class EvtStatusInf:StructBase
    {
        /// <summary>
        /// 标志
        /// </summary>
        public uint _flag;
        /// <summary>
        /// 状态描述
        /// </summary>
        public TStr _str;
        /// <summary>
        /// 颜色填充
        /// </summary>
        public TBrush _brh;

        public EvtStatusInf()
        {
            // Only the brush, the member read in place, is created here; _str stays null on a new
            // instance.
            _brh=new TBrush();
        }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt32(node, "_flag", nameof(_flag), "//bit0()\r\n");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TStr(), "_str", "状态描述", "->TStr",
                "状态描述");
            reader.ReadBaseData(node, context, ()=>new TBrush(), "_brh", "颜色填充", "->TBrush", "颜色填充");
        }
        
    }
}

/*
 * Reads a TCmpPie record in layout order: a 68-byte TCloseGraph, a 16-byte Arc, and a signed
 * 4-byte _scale ratio. The graph is read relative to StartReadPosition, while the Arc is read at
 * the current stream position. Both take child ids from one currentId counter, 0 and then 1.
 */
using System;
using System.IO;
using FenviDor.Spy.Common.Util;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 描述对应TCmpPie 结构
    /// </summary>
    public partial class TCmpPie:StructBase
    {


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int currentId = 0;
            // A nested read records its own start position so that the TCloseGraph offset is
            // measured from this pie's first byte.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context);
            }
            else
            {
                // 记录当前结构开始读取的位置
                this.StartReadPosition = reader.BaseStream.Position;
            }

            //1// DataField: 68 bytes	Offset: 0			名称------- _graph  struct TCloseGraph 封闭图形
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCloseGraph(), "_graph", "封闭图形", "->TCloseGraph", "封闭图形"
                , parentId: parentId, currentId: currentId++);
            //2// DataField: 16 bytes	Offset: 68			名称------- _arc  
            reader.ReadBaseData(node, context, () => new Arc(), "_arc", "弧度", "->Arc", "弧度", parentId: parentId, currentId: currentId++);

            //3// DataField: 4 bytes	Offset: 84			名称------- _scale  
            //扇环内径与外径的比例-范围为0~99,对应0%~99%的比例值,0表示扇形
            reader.ReadInt32(node, "_scale", "扇环内径与外径的比例", "扇环内径与外径的比例, 范围为0~99,对应0%~99%的比例值,0表示扇形", parentId);
        }
    }
}

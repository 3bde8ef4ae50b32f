/*
 * Reads a rectangle stored as four signed 16-bit corner coordinates and derives an area string
 * from them. The string is added to the root node, or inserted through DALUtil under parentId for
 * a nested parse.
 */
using System;
using FenviDor.Spy.Common.DAL;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 矩形区域
    /// </summary>
    public partial class Rect : StructBase
    {



        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // 只有创建根节点的时候做以下操作  
            if (String.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }

            short left = reader.ReadInt16(node, "_x1", "_x1", null, parentId, true).Value;
            short top = reader.ReadInt16(node, "_y1", "_y1", null, parentId, true).Value;
            short right = reader.ReadInt16(node, "_x2", "_x2", null, parentId, true).Value;
            short bottom = reader.ReadInt16(node, "_y2", "_y2", null, parentId, true).Value;

            // Coordinates are inclusive, hence the +1: x1 = 10 and x2 = 19 give a width of 10. A
            // reversed pair such as x1 = 10, x2 = 5 gives -4, which is clamped to 0 because
            // System.Windows.Rect throws on a negative width or height.
            int width = right - left + 1 > 0 ? right - left + 1 : 0;
            int height = bottom - top + 1 > 0 ? bottom - top + 1 : 0;

            // 区域
            String area = new System.Windows.Rect(left, top, width, height).ToString();
            if (String.IsNullOrEmpty(parentId))
            {
                node.Fields.Add(new FieldItem<string>("区域", "区域", area, 0, null, null));
                return;
            }

            DALUtil.BatchInsert(parentId, "区域", area, null);
        }
    }
}

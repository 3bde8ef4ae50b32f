/*
 * Reads a TEXT component record in order: the TCmpGraph block, the _txtFlg word, the Text block
 * and the ScrollInf block, each added to the StructNode under parentId. The three blocks go
 * through ReadRelativeData with StartReadPosition as base, while _txtFlg is read by ReadUInt32 and
 * gets no bit explanation.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 2.3.2.5.2构件-TEXT构件
    /// </summary>
    public partial class TCmpText : StructBase
    {
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context,
                                                string parentId)
        {
            var currentId = 0;
            // Top-level reads take the base path, and a nested read records the current stream
            // position as StartReadPosition so the relative reads below use this record's start.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }

            #region 构件图形信息

            reader.ReadRelativeData(StartReadPosition, node, context,
                                             () => new TCmpGraph(), "_graph", "_graph", "->TCmpGraph", null, null, parentId, currentId++);

            #endregion

            #region _txtFlg

            reader.ReadUInt32(node, "_txtFlg", "_txtFlg", null, null, parentId);

            #endregion

            #region 文本

            reader.ReadRelativeData(StartReadPosition, node, context,
                                             () => new Text(), "_txt", "标签", "->Text", null, null, parentId, currentId++);

            #endregion

            #region 走马灯信息

            reader.ReadRelativeData(StartReadPosition, node, context,
                                             () => new ScrollInf(), "_scroll", "走马灯", "->ScrollInf", null, null, parentId, currentId++);

            #endregion
        }
    }
}

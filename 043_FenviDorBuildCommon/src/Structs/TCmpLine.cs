/*
 * Decodes a line record. It reads a nested TCmpGraph holding the shared shape data, then a point
 * count _n, then that many inline Point records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FenviDor.Spy.Common.Util;
using System.Collections;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 3.3.16 线
    /// </summary>
    public partial class TCmpLine : StructBase
    {
        #region 结构体
        

        #endregion



        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int currentId = 0;
            if (String.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }

            reader.ReadRelativeData<TCmpGraph>(
                StartReadPosition, node, context,
                () => new TCmpGraph(),
                "_graph", "_graph", "->TCmpGraph", null, null,
                parentId, currentId++);

            // The returned item's Value is the point count that drives the loop below.
            var n = reader.ReadUInt32(
                node,
                "_n",
                "_n",
                null,
                parentId:parentId,
                createField: true);

            // One Point is read per count and named _pts[i]. For example, n = 3 yields _pts[0] to
            // _pts[2] with ids 1 to 3, since _graph took id 0. An n of 0 reads no points. The int
            // i and the uint Value are compared as long, so the comparison does not wrap.
            for (int i = 0; i < n.Value; i++)
            {
                reader.ReadBaseData(node,
                                context,
                                () => new Point(),
                                "_pts[" + i + "]", "_pts[" + i + "]", "->Point[]", null, null,
                                parentId, currentId++);
            }
        }
    }
}

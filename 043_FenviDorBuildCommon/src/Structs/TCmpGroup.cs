/*
 * Decodes a group component record. It reads a _flag word and an inline area, then four relative
 * sub-records anchored at StartReadPosition: child components, enable and display conditions, and
 * dynamic graphics. The _cmps children are read through TCmpLibFrm, which asks ComponentFactory
 * for an object for each id.
 */
using System;
using System.IO;
using FenviDor.Spy.Common.Util;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 3.3.7 组合(色光构件、按钮)
    /// </summary>
    public partial class TCmpGroup : StructBase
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
                // Nested reads record the current position so the relative reads below are
                // anchored to this group.
                StartReadPosition = reader.BaseStream.Position;
            }

            // The flag is read with an empty explanation and is not decoded further here.
            reader.ReadUInt32(
                node,
                "_flag",
                "_flag",
                "",
                parentId: parentId);
            
            reader.ReadBaseData(node,
                                context,
                                () => new Rect(),
                                "_rt", "区域", "->Rect", "区域", null,
                                parentId, currentId++);

            // Ids run in call order: 0 for _rt, 1 for _cmps, 2 and 3 for the two CondCtrl records
            // and 4 for _dyna.
            reader.ReadRelativeData<TCmpLibFrm>(
                StartReadPosition, node, context,
                () => new TCmpLibFrm(),
                "_cmps", "_cmps", "->TCmpLibFrm", "子元件", null,
                parentId, currentId++);

            reader.ReadRelativeData<CondCtrl>(
                StartReadPosition, node, context,
                () => new CondCtrl(),
                "_enbCtrl", "使能控制", "->CondCtrl", "使能控制", null,
                parentId, currentId++);

            reader.ReadRelativeData<CondCtrl>(
                StartReadPosition, node, context,
                () => new CondCtrl(),
                "_dspCtrl", "显现控制", "->CondCtrl", "显现控制", null,
                parentId, currentId++);

            reader.ReadRelativeData<DynaGraphCtrl>(
                StartReadPosition, node, context,
                () => new DynaGraphCtrl(),
                "_dyna", "_dyna", "->DynaGraphCtrl", "动态图形", null,
                parentId, currentId++);
        }
    }
}

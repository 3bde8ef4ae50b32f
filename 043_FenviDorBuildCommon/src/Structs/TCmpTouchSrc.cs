/*
 * Reads a TOUCH SRC component record into the StructNode. It reads the flag word and then the area
 * rectangle through ReadBaseData. The trigger condition, two Var parameters and the
 * dynamic-graphics block follow through ReadRelativeData with StartReadPosition as base. The flag
 * is stored without any bit explanation.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 2.3.2.8构件-TOUCH SRC构件
    /// </summary>
    public partial class TCmpTouchSrc : StructBase
    {

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context,
                                                string parentId)
        {
            var currentId = 0;
            // Nested reads set StartReadPosition to the current stream position so the relative
            // reads below take this record's start as their base.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }

            #region _flag

            reader.ReadUInt32(node, "_flag", "_flag",
                              "//bit0", null, parentId);

            #endregion


            #region 区域

            reader.ReadBaseData(node, context, () => new Rect(), "_rt", "区域", "->Rect", "区域", null, parentId, currentId++);

            #endregion


            #region 触发条件

            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondTrig(), "_trig", "触发条件", "->CondTrig", "触发条件", null, parentId, currentId++);

            #endregion

            #region 参数
            // Both parameters are read as Var blocks in fixed order: per their labels, _prms[0]
            // serves swipe and zoom, and _prms[1] serves swipe only.
            reader.ReadRelativeData(StartReadPosition, node, context,
                                             () => new Var(), "_prms[0]", "参数0", "->Var", "划动和缩放的第一个参数", null, parentId, currentId++);
            reader.ReadRelativeData(StartReadPosition, node, context,
                                         () => new Var(), "_prms[1]", "参数1", "->Var", "划动的第二个参数", null, parentId, currentId++);
            #endregion


            #region 动态图形

            reader.ReadRelativeData(StartReadPosition, node, context, () => new DynaGraphCtrl(), "_dyna", "动态图形", "->DynaGraphCtrl", "动态图形", null, parentId, currentId++);

            #endregion
        }
    }
}

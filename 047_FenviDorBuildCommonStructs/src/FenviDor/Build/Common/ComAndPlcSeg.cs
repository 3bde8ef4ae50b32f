/*
 * Parses a table of relative offsets, each pointing at an entry that must be a ComPrm, and splits
 * the entries into two numbered groups by their _workMode. Each entry is reported through
 * ReferenceReaded with its group flag and its index inside that group, so subclasses can number
 * the two groups separately.
 */
namespace FenviDor.Build.Common
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Torvoto.Annotations;
    using Structs;

    /// <summary>
    /// 通讯与控制器数的引用接口基类
    /// </summary>
    abstract partial class ComAndPlcSeg<T> : StructBase where T : StructBase
    {


        protected abstract string GetFieldName(int index);

        protected abstract string GetTypeName();

        protected abstract T CreateObject();

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            base.GenerateStructNode(reader, node, context);
            uint count = reader.ReadUInt32(node, "_n", "_n").Value;
            int comCount = 0;
            int plcCount = 0;
            for (int i = 0; i < count; i++)
            {
                string fieldName = GetFieldName(i);
                string fieldTypeName = string.Format("{0}[{1}]", GetTypeName(), i);
                T reference = CreateObject();
                // The object is created before the read so that it can be inspected after parsing.
                // If its offset is zero, childNode is null and the object is never parsed.
                StructNode childNode = reader.ReadRelativeData(StartReadPosition, node, context, () => reference, fieldName, fieldName, fieldTypeName, icon: Icons.ArrayPtrIcon);

                // CreateObject must return a ComPrm; any other type throws here.
                var comPrm = reference as ComPrm;
                if (comPrm == null)
                {
                    throw new NullReferenceException("ComPrm不能为空");
                }

                // Entries whose _workMode is 0x55 go to the plc group and all others to the com
                // group. Modes 0x55, 1, 0x55 give (plc, 0), (com, 0), (plc, 1).
                if (comPrm._workMode == 0x55)
                {
                    ReferenceReaded(childNode, reference, true, plcCount);
                    plcCount++;
                }
                else
                {
                    ReferenceReaded(childNode, reference, false, comCount);
                    comCount++;
                }
            }
        }

        protected virtual void ReferenceReaded(StructNode childNode, T obj, bool isPlc, int index)
        {
        }
    }
}

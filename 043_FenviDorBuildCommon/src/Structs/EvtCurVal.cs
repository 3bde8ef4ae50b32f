/*
 * Reads a current-value item: a flag, a Var reference through a relative read, a DataFmt read in
 * place, then a ushort array of InfosLength elements. EvtCurValLibFrm supplies LibFrm with the
 * type name, a new EvtCurVal per id and a description built from the id.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 当前值
    /// </summary>
    public partial class EvtCurVal : StructBase
    {



        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int currentId = 0;
            if (string.IsNullOrEmpty(parentId)) //此节点为根节点
            {
                base.GenerateStructNode(reader, node, context, null); //设置类型,大小,名称等
            }
            else
            {
                this.StartReadPosition = reader.BaseStream.Position;
            }

            reader.ReadUInt32(node, "_flag", "", parentId: parentId);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_dat", "当前值变量", "->Var", "当前值变量", parentId: parentId, currentId: currentId++);
            // Read in place right after the relative Var reference, as child 1.
            reader.ReadBaseData(node, context, () => new DataFmt(), "_fmt", "数值格式", "->DataFmt", parentId: parentId, currentId: currentId++);
            reader.ReadUInt16Array(node, InfosLength, "_widget", "", parentId: parentId);
        }
    }

    public partial class EvtCurValLibFrm : LibFrm<EvtCurVal>
    {
        protected override string GetTypeName()
        {
            return "->EvtCurVal";
        }
        /// <summary>
        /// The id is not used; every id gets a new object.
        /// </summary>
        protected override EvtCurVal CreateObject(uint id)
        {
            return new EvtCurVal();
        }
        /// <summary>
        /// For id 5 this returns "监视地址_5".
        /// </summary>
        protected override string GetDescription(uint id)
        {
            return "监视地址_" + id;
        }
    }
}

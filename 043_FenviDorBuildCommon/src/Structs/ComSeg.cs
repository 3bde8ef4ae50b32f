/*
 * Presents the array of ComPrm records, reusing the shared COM/PLC segment reader and relabelling
 * each referenced child as a COM or PLC entry.
 */
using System;
using System.Linq;
namespace FenviDor.Build.Common.Structs
{
/// <summary>
    /// PLC_SETUP数组
    /// </summary>
    public partial class ComSeg: ComAndPlcSeg<ComPrm>
    {
        /// <summary>
        /// After the base handling, renames the child to _plcs[n] or _coms[n]. If a uint field
        /// points at this child, that text is also copied into the field's Description.
        /// </summary>
        protected override void ReferenceReaded(StructNode childNode, ComPrm obj, bool isPlc, int index)
        {
            base.ReferenceReaded(childNode, obj, isPlc, index);
            childNode.Text = isPlc ? "_plcs[" + index + "]" : "_coms[" + index + "]";
            var item = Node.Fields.FirstOrDefault(t => t.RelationNode == childNode);
            if (item == null) return;
            var fieldItem = item as FieldItem<uint>;
            if (fieldItem != null) fieldItem.Description = childNode.Text;
        }
		
		protected override string GetFieldName(int index)
        {
            return string.Format("_coms[{0}]", index);
        }

        protected override string GetTypeName()
        {
            return "->ComPrm";
        }

        protected override ComPrm CreateObject()
        {
            return new ComPrm();
        }
	}
}

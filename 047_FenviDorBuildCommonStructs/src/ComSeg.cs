/*
 * Specializes ComAndPlcSeg for ComPrm entries by supplying the factory, the "->ComPrm" label and
 * "_coms[i]" field names. After each reference is read, the child node is renamed "_plcs[i]" or
 * "_coms[i]" according to isPlc. That name is also copied into the description of the uint field
 * item pointing at the child.
 */
using System.Linq;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// ComPrm段, 对象偏移表
    /// </summary>
    class ComSeg : ComAndPlcSeg<ComPrm>
    {
        /// <summary>
        /// The base runs first. The field is matched by reference identity through object casts,
        /// and if no field matches or it is not a FieldItem&lt;uint&gt;, only the rename happens.
        /// </summary>
        protected override void ReferenceReaded(StructNode childNode, ComPrm obj, bool isPlc, int index)
        {
            base.ReferenceReaded(childNode, obj, isPlc, index);
            childNode.Text = isPlc ? "_plcs[" + index + "]" : "_coms[" + index + "]";

            var fieldItem = Node.Fields.FirstOrDefault(t => (object)t.RelationNode == (object)childNode);
            if (fieldItem == null)
                return;

            var modeField = fieldItem as FieldItem<uint>;
            if (modeField != null)
                modeField.Description = childNode.Text;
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

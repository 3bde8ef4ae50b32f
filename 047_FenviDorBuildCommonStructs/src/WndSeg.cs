using System;
using System.Linq;

namespace FenviDor.Build.Common.Structs
{
    class WndSeg : ReferenceList<WndPrm>
    {
        protected override string GetFieldName(int index)
        {
            return string.Format("_wins[{0}]", index);
        }

        /// <summary>
        /// Labels each window node by its ID and copies the label onto the offset field in the
        /// parent that points to it, so the list shows window IDs instead of bare indices.
        /// </summary>
        protected override void ReferenceReaded(FenviDor.Build.Common.StructNode childNode, WndPrm obj)
        {
            base.ReferenceReaded(childNode, obj);

            childNode.Text = "窗口_" + obj._id;

            var testField = Node.Fields.FirstOrDefault(t => t.RelationNode == childNode);
            // If no parent field links to this child there is nothing to relabel.
            if (testField == null)
            {
                return;
            }

            var testFlagField = testField as FieldItem<UInt32>;
            if (testFlagField != null)
            {
                testFlagField.Description = childNode.Text;
            }

        }

        protected override string GetTypeName()
        {
            return "->WndPrm";
        }
        protected override WndPrm CreateObject()
        {
            return new WndPrm();
        }
    }
}

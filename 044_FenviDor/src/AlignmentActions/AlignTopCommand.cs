/*
 * Gives the base alignment command a vertical-only offset that moves each source item's top edge
 * onto the target's top edge. Run builds the command from the primary selection and the selected
 * items, then executes it.
 */
using System.Collections.Generic;
using ICSharpCode.WpfDesign;
using System.Windows;
using System.Windows.Controls.Primitives;
using Csla.Rules;
using AlignmentFramework;
using SelectionServices;

namespace AlignmentActions
{
    /// <summary>
    /// 上边对齐。
    /// </summary>
    class AlignTopCommand : AlignmentCommandBase
    {
        public static void Run()
        {
            new AlignTopCommand((DesignItem)CommandBase.GetPrimarySelection(), CommandBase.GetSelectedItems()).Execute();
        }

        public AlignTopCommand(DesignItem item, ICollection<DesignItem> items)
            : base(item, items)
        {
        }

        protected override Vector ComputeOffset(Rect targetBounds, Rect sourceBounds)
        {
            // X is always 0, so horizontal position is untouched. Example: target Top 40 and
            // source Top 100 give (0, -60).
            return new Vector(0, targetBounds.Top - sourceBounds.Top);
        }

        protected override string DescriptionResourceString
        {
            get { return "${res:上对齐}"; }
        }
    }
}

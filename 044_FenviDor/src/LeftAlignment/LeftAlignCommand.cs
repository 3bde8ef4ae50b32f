/*
 * Left-aligns the selected design items to the primary selection by using the shared alignment
 * command base. RunLeftAlign builds the command from the current primary selection and selected
 * items and then starts it. The base class calls ComputeOffset with the reference rectangle and
 * each target rectangle to get a horizontal-only shift.
 */
using System.Collections.Generic;
using System.Windows;

using AlignmentFramework;
using SelectionServices;

using ICSharpCode.WpfDesign;

namespace LeftAlignment
{
    /// <summary>
    /// 选择左对齐服务
    /// </summary>
    class LeftAlignCommand : AlignmentCommandBase
    {
        #region AlignmentCommandBase Implementation

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="primaryItem">主设计对象</param>
        /// <param name="items">设计对象集合</param>
        public LeftAlignCommand(DesignItem primaryItem, ICollection<DesignItem> items) : 
            base(primaryItem, items)
        {
        }

	    /// <summary>
	    /// 获取边界线
	    /// </summary>
	    /// <param name="origin">边界对象</param>
	    /// <param name="target">目标对象</param>
	    /// <returns>偏移量</returns>
	    protected override Vector ComputeOffset(Rect origin, Rect target)
	    {
		    // Only X moves: with an origin X of 10 and a target X of 40, the result is (-30, 0),
		    // which puts the target's left edge on the origin's left edge.
		    return new Vector(origin.X - target.X, 0);
	    }

        /// <summary>
        /// 获取操作名称
        /// </summary>
        protected override string OperationName
        {
            // Returns a resource reference string instead of literal text.
            get { return "${res:左对齐}"; }
        }

        #endregion

	    #region Methods

	    /// <summary>
	    /// 执行左对齐操作
	    /// </summary>
	    public static void RunLeftAlign()
	    {
		    // The primary selection acts as the alignment reference, and the full selection gives
		    // the items to move.
		    var selectionService = new LeftAlignCommand(CommandBase.GetPrimarySelection(), CommandBase.GetSelectedItems());
		    selectionService.Start();
	    }

	    #endregion
    }
}

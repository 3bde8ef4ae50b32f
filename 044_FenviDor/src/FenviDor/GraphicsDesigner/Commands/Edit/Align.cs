/*
 * Eight menu commands, each deriving from AbstractMenuCommand, whose Run forwards without
 * arguments to a single static method reached from the root namespace. None of these classes
 * reads, holds or passes selection or other state, so whatever a target method works on, it must
 * find for itself. The commands share no state and may run in any order. Adding another command of
 * this kind means another subclass with a one-line Run.
 */
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    /// <summary>
    /// 将选中的组件右对齐。
    /// </summary>
    public class RightAlignmentCommand : AbstractMenuCommand
    {
        #region methods

        /// <summary>
        /// 重写动作方法。
        /// </summary>
        public override void Run()
        {
            // The global:: prefix makes the name resolve from the root namespace rather than from
            // FenviDor.GraphicsDesigner.Commands.Edit or its parent namespaces.
            global::RightAlignment.RightAlignmentAction.ApplyRightAlignment();
        }

        #endregion
    }

    /// <summary>
    /// 将选中的组件水平等间距。
    /// </summary>
    public class SameHorizontalSpacingCommand : AbstractMenuCommand
    {
        #region methods

        /// <summary>
        /// 重写动作方法。
        /// </summary>
        public override void Run()
        {
            // No selected components are passed; the called method must obtain whatever it
            // arranges on its own.
            global::HorizontalSpacing.HorizontalSpacingOperation.StartSpacingOperation();
        }

        #endregion
    }

    /// <summary>
    /// 将选中的组件水平使用相同的尺寸。
    /// </summary>
    public class SameSizeCommand : AbstractMenuCommand
    {
        #region methods

        /// <summary>
        /// 重写动作方法。
        /// </summary>
        public override void Run()
        {
            // Start2 is called as it stands, taking no arguments like every other target in this
            // file.
            global::SameSize.SameSizeOperation.Start2();
        }

        #endregion
    }

    /// <summary>
    /// 将选中的组件垂直等间距。
    /// </summary>
    public class SameVerticalSpacingCommand : AbstractMenuCommand
    {
        #region methods

        /// <summary>
        /// 重写动作方法。
        /// </summary>
        public override void Run()
        {
            // Unlike the other targets, this one sits under the Torvoto namespace, which global::
            // also resolves from the root.
            global::Torvoto.Spacing.VerticalSpacingAction.Apply();
        }

        #endregion
    }

    /// <summary>
    /// 将选中的组件放在组件栈底部。
    /// </summary>
    public class ToBottomCommand : AbstractMenuCommand
    {
        #region methods

        /// <summary>
        /// 重写动作方法。
        /// </summary>
        public override void Run()
        {
            // Any exception thrown by the called method is not caught here and propagates out of
            // Run.
            global::SendToBottomOperations.MoveToBottomOperation.Execute();
        }

        #endregion
    }

    /// <summary>
    /// 将选中的组件水平设置为顶部对齐。
    /// </summary>
    public class TopAlignmentCommand : AbstractMenuCommand
    {
        #region methods

        /// <summary>
        /// 重写动作方法。
        /// </summary>
        public override void Run()
        {
            // Run returns nothing, so the command cannot report whether anything changed; the
            // call's own effects are the only result.
            global::TopAlignment.TopAlignmentAction.ApplyTopAlignment();
        }

        #endregion
    }

    /// <summary>
    /// 将选中的组件放在组件栈顶部。
    /// </summary>
    public class ToTopCommand : AbstractMenuCommand
    {
        #region methods

        /// <summary>
        /// 重写动作方法。
        /// </summary>
        public override void Run()
        {
            // Each Run is a single static call, so repeating the menu action repeats the call with
            // no state kept between runs.
            global::ZOrderFront.BringToFrontCommand.ApplyBringToFront();
        }

        #endregion
    }

    /// <summary>
    /// 将选中的组件垂直对齐。
    /// </summary>
    public class VerticalAlignmentCommand : AbstractMenuCommand
    {
        #region methods

        /// <summary>
        /// 重写动作方法。
        /// </summary>
        public override void Run()
        {
            // This class named VerticalAlignment forwards to the center-line alignment operation.
            global::CenterLineAlignment.CenterLineAlignmentAction.ApplyCenterLineAlignment();
        }

        #endregion
    }
}

/*
 * Connects the designer's routed commands to static handler methods by adding WPF CommandBindings,
 * so that invoking undo, a move, a font change or a label alignment runs the matching action and
 * its enable check. The constructor validates and stores the design context, its design panel, the
 * design surface and the command providers, and RegisterCommands must then be called to install
 * the bindings. The BindCommand overloads decide where each binding lives. Handlers that take the
 * DesignContext are attached to the design panel. Handlers that take only the command parameter,
 * or nothing, are attached to the design surface. Every handler marks its routed event as handled,
 * so the command is answered at that element and does not bubble further.
 */
using FenviDor.Commands;
using System;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Services;
using FenviDor.GraphicsDesigner.Operations;
using ClipboardCommands;
using MoveLeftCommands;
using System.Windows.Input;
using System.Windows;

namespace CommandBindings
{
    internal partial class DesignCommandBinder
    {
        /// <summary>
        /// Throws ArgumentNullException for any null argument, so a half-built binder can never
        /// exist.
        /// </summary>
        public DesignCommandBinder(
            [NotNull] DesignContext context,
            [NotNull] DesignSurface designSurface,
            [NotNull] IClipboardCommands handleEdit,
            [NotNull] IUndoRedoCommands undoRedoCommands)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            if (designSurface == null)
                throw new ArgumentNullException("designSurface");
            if (handleEdit == null)
                throw new ArgumentNullException("handleEdit");
            if (undoRedoCommands == null)
                throw new ArgumentNullException("undoRedoCommands");

            // Both checks on the panel throw ArgumentNullException, the second one even when a
            // panel exists but is not a UIElement; the panel must be a UIElement because only a
            // UIElement has CommandBindings to add to.
            if (context.Services.DesignPanel == null)
                throw new ArgumentNullException("context.Services.DesignPanel");
            //判断DesignPanel
            if (context.Services.DesignPanel as UIElement == null)
                throw new ArgumentNullException("context.Services.DesignPanel must be UIElement");

            _context = context;
            // The same cast was checked just above, so _designPanel is never null once the
            // constructor returns.
            _designPanel = context.Services.DesignPanel as UIElement;
            _designSurface = designSurface;
            _handleEdit = handleEdit;
            _undo = undoRedoCommands;
        }

        /// <summary>
        /// Bindings are only ever added, never removed, so calling this a second time registers
        /// every command again; call it once after construction.
        /// </summary>
        public void RegisterCommands()
        {
            BindUndoRedoCommands();
            BindCommonCommmands();
            BindMoveCommands();  //移动
            BindFontCommands();  //字体设置（字体、字号、样式）
            BindLabelCommands(); // 文本对齐（左右、上下）
            // A lambda with two parameters only fits the DesignContext overload of BindCommand, so
            // SetProperties is bound on the design panel and receives the stored context along
            // with the command parameter.
            BindCommand(FenviDorCommands.SetProperties, (c, param) => SettingOperation.SetProperties(c, param), (c, param) => SettingOperation.CanSetProperties(c, param));
        }

        #region 撤销等操作
        private void BindUndoRedoCommands()
        {
            // The command objects are read once here, and the bindings keep calling these same
            // instances. Execute and CanExecute as method groups match Action<object> and
            // Func<object, bool>, so undo and redo go on the design surface and get only the
            // parameter, not the context.
            ICommand undoCommand = _undo.UndoCommand;
            BindCommand(FenviDorCommands.StudioUndo, undoCommand.Execute, undoCommand.CanExecute);//执行撤销方法
            ICommand redoCommand = _undo.RedoCommand;
            BindCommand(FenviDorCommands.StudioRedo, redoCommand.Execute, redoCommand.CanExecute);//执行重做方法
        }
        #endregion

        #region 移动
        private void BindMoveCommands()
        {
            // Every pair below takes (context, parameter), so all move, font and label bindings
            // land on the design panel; WPF calls the Can method to enable or disable the command
            // and the other method when it runs.
            BindCommand(ComponentCommands.MoveLeft, (c, param) => MoveLeftAction.ExecuteLeft(c, param), (c, param) => MoveLeftAction.CanExecuteLeft(c, param));//执行左移方法
            BindCommand(ComponentCommands.MoveRight, (c, param) => ComponentMoveRightActions.ExecuteRight(c, param), (c, param) => ComponentMoveRightActions.CanExecuteRight(c, param));//执行右移方法
            BindCommand(ComponentCommands.MoveUp, (c, param) => ComponentMoveUpActions.ExecuteUp(c, param), (c, param) => ComponentMoveUpActions.CanExecuteUp(c, param));//执行上移方法
            BindCommand(ComponentCommands.MoveDown, (c, param) => MoveDownAction.ExecuteDown(c, param), (c, param) => MoveDownAction.CanExecuteDown(c, param));//执行下移方法
        }
        #endregion

        #region 字体设置

        private void BindFontCommands()
        {
            // Font name, size and color each bind three commands, a set, a preview and a cancel of
            // the preview, and each of these has its own action and enable check.
            BindCommand(FontCommands.SetFontName, (c, param) => FontNameActions.SetFontName(c, param), (c, param) => FontNameActions.CanSetFontName(c, param));   //字体名称
            BindCommand(FontCommands.PreviewFontName, (c, param) => FontNamePreviewActions.PreviewFontName(c, param), (c, param) => FontNamePreviewActions.CanPreviewFontName(c, param));
            BindCommand(FontCommands.CancelPreviewFontName, (c, param) => FontNamePreviewActions.CancelPreviewFontName(c, param), (c, param) => FontNamePreviewActions.CanCancelPreviewFontName(c, param));

            BindCommand(FontCommands.SetFontSize, (c, param) => FontSizeActions.SetFontSize(c, param), (c, param) => FontSizeActions.CanSetFontSize(c, param));    //字体大小
            BindCommand(FontCommands.PreviewFontSize, (c, param) => FontSizePreviewActions.PreviewFontSize(c, param), (c, param) => FontSizePreviewActions.CanPreviewFontSize(c, param));
            BindCommand(FontCommands.CancelPreviewFontSize, (c, param) => FontSizePreviewActions.CancelPreviewFontSize(c, param), (c, param) => FontSizePreviewActions.CanCancelPreviewFontSize(c, param));

            BindCommand(FontCommands.SetFontBold, (c, param) => FontBoldActions.SetFontBold(c, param), (c, param) => FontBoldActions.CanSetFontBold(c, param));     //字体样式：加粗
            BindCommand(FontCommands.SetFontItalic, (c, param) => FontItalicActions.SetFontItalic(c, param), (c, param) => FontItalicActions.CanSetFontItalic(c, param));    //字体样式：倾斜
            BindCommand(FontCommands.SetFontUnderline, (c, param) => FontUnderlineActions.SetFontUnderline(c, param), (c, param) => FontUnderlineActions.CanSetFontUnderline(c, param)); //字体样式：下划线
            BindCommand(FontCommands.SetTextAlignment, (c, param) => TextAlignmentActions.SetTextAlignment(c, param), (c, param) => TextAlignmentActions.CanSetTextAlignment(c, param));  //字体样式：文本对齐
            BindCommand(FontCommands.SetSameFont, (c, param) => SameFontActions.SetSameFont(c, param), (c, param) => SameFontActions.CanSetSameFont(c, param));        //文本统一

            BindCommand(FontCommands.SetFontColor, (c, param) => FontColorActions.SetFontColor(c, param), (c, param) => FontColorActions.CanSetFontColor(c, param));         //字体颜色
            BindCommand(FontCommands.PreviewFontColor, (c, param) => FontColorPreviewActions.PreviewFontColor(c, param), (c, param) => FontColorPreviewActions.CanPreviewFontColor(c, param));
            BindCommand(FontCommands.CancelPreviewFontColor, (c, param) => FontColorPreviewActions.CancelPreviewFontColor(c, param), (c, param) => FontColorPreviewActions.CanCancelPreviewFontColor(c, param));

        }
        #endregion

        #region 文本对齐

        private void BindLabelCommands()
        {
            // These LabelCommands are separate command objects from the ComponentCommands moves
            // bound earlier, so both sets of move bindings sit on the same panel without replacing
            // each other.
            BindCommand(LabelCommands.MoveLeft, (c, param) => LabelMoveLeftActions.MoveLeft(c, param), (c, param) => LabelMoveLeftActions.CanMoveLeft(c, param));
            BindCommand(LabelCommands.MoveRight, (c, param) => LabelMoveRightActions.MoveRight(c, param), (c, param) => LabelMoveRightActions.CanMoveRight(c, param));
            BindCommand(LabelCommands.MoveUp, (c, param) => LabelMoveUpActions.MoveUp(c, param), (c, param) => LabelMoveUpActions.CanMoveUp(c, param));
            BindCommand(LabelCommands.MoveDown, (c, param) => LabelMoveDownActions.MoveDown(c, param), (c, param) => LabelMoveDownActions.CanMoveDown(c, param));

            BindCommand(LabelCommands.MoveCenter, (c, param) => LabelMoveCenterActions.MoveCenter(c, param), (c, param) => LabelMoveCenterActions.CanMoveCenter(c, param));
            BindCommand(LabelCommands.AlignLeft, (c, param) => AlignLeftActions.AlignLeft(c, param), (c, param) => AlignLeftActions.CanAlignLeft(c, param));
            BindCommand(LabelCommands.AlignRight, (c, param) => AlignRightActions.AlignRight(c, param), (c, param) => AlignRightActions.CanAlignRight(c, param));
            BindCommand(LabelCommands.AlignTop, (c, param) => AlignTopActions.AlignTop(c, param), (c, param) => AlignTopActions.CanAlignTop(c, param));
            BindCommand(LabelCommands.AlignBottom, (c, param) => AlignBottomActions.AlignBottom(c, param), (c, param) => AlignBottomActions.CanAlignBottom(c, param));

            BindCommand(LabelCommands.AlignHorizontalCenter, (c, param) => AlignHorizontalCenterActions.AlignHorizontalCenter(c, param), (c, param) => AlignHorizontalCenterActions.CanAlignHorizontalCenter(c, param));
            BindCommand(LabelCommands.AlignVerticalCenter, (c, param) => AlignVerticalCenterActions.AlignVerticalCenter(c, param), (c, param) => AlignVerticalCenterActions.CanAlignVerticalCenter(c, param));
        }


        #endregion

        /// <summary>
        /// Binds on the design panel, which is reached when the command targets the panel or an
        /// element inside it. Each handler passes the stored _context rather than the sender, and
        /// e.Parameter is handed on unchanged, null included. Setting Handled stops both the
        /// Executed and the CanExecute events from routing on to ancestors.
        /// </summary>
        private void BindCommand(ICommand command, Action<DesignContext, object> execute, Func<DesignContext, object, bool> canExecute)
        {
            _designPanel.CommandBindings.Add(
                new CommandBinding(command,
                    delegate(object sender, ExecutedRoutedEventArgs e)
                    {
                        execute(_context, e.Parameter);
                        e.Handled = true;
                    },
                    delegate(object sender, CanExecuteRoutedEventArgs e)
                    {
                        e.CanExecute = canExecute(_context, e.Parameter);
                        e.Handled = true;
                    })
                );
        }

        /// <summary>
        /// Same pattern as above, but bound on the design surface and without the context; the undo
        /// and redo bindings use this overload.
        /// </summary>
        private void BindCommand(ICommand command, Action<object> execute, Func<object, bool> canExecute)
        {
            _designSurface.CommandBindings.Add(
                new CommandBinding(command,
                    delegate(object sender, ExecutedRoutedEventArgs e)
                    {
                        execute(e.Parameter);
                        e.Handled = true;
                    },
                    delegate(object sender, CanExecuteRoutedEventArgs e)
                    {
                        e.CanExecute = canExecute(e.Parameter);
                        e.Handled = true;
                    })
                );
        }

        /// <summary>
        /// For handlers that take no parameter: e.Parameter is dropped, and the binding is again
        /// placed on the design surface.
        /// </summary>
        private void BindCommand(ICommand command, Action execute, Func<bool> canExecute)
        {
            _designSurface.CommandBindings.Add(
                new CommandBinding(command,
                    delegate(object sender, ExecutedRoutedEventArgs e)
                    {
                        execute();
                        e.Handled = true;
                    },
                    delegate(object sender, CanExecuteRoutedEventArgs e)
                    {
                        e.CanExecute = canExecute();
                        e.Handled = true;
                    })
                );
        }
        private readonly DesignContext _context;
        /// <summary>
        /// The context's design panel after the UIElement cast; it holds every binding whose
        /// handler takes the DesignContext.
        /// </summary>
        private readonly UIElement _designPanel;
        /// <summary>
        /// Holds the bindings whose handlers take only the parameter or nothing.
        /// </summary>
        private readonly DesignSurface _designSurface;
        private readonly IClipboardCommands _handleEdit;
        private readonly IUndoRedoCommands _undo;
    }
}

/*
 * Wires the designer's routed commands to handler delegates by adding WPF CommandBindings:
 * undo/redo, property setting, label and component moves and alignment, and font changes. The
 * constructor checks its dependencies and takes the design panel from the context's services.
 * Nothing is bound until BindCommands runs. Each binding goes through one of three RegisterCommand
 * overloads, picked by the delegate's signature. Two-argument handlers receive the shared
 * DesignContext and are bound on the design panel, while parameter-only or parameterless handlers
 * are bound on the design surface. Every handler marks its routed event handled.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Torvoto.Annotations;
using FenviDor.Commands;
using FenviDor.GraphicsDesigner.Services;
using FenviDor.GraphicsDesigner.Operations;
using ICSharpCode.WpfDesign;
using ColorServices;
using yHl4fFiim3fQO6eI1c;
using qRVXCqcdLeFJ51TIWVr;
using yssxHWcufLY4b8eSx1b;
using BMpK12cbB5YFXSIGVCW;
using TmsW88cqRqMmM19vMEv;
using grZ0d8BeQKCtHpJyyX9;
using pjVu2OBodM4IsJVZkmQ;
using ftkHLZBMnfMeqc86pEY;
using mpBN4ZB9mRU4fewrLMu;
using vF4WXuB5dEGkgs0sdvS;
using Hed1msBOgEkrKXIBStR;
using pdS7cFBHI8NSIKfO4RR;
using ciioW2BWdyjdXhTCjfF;
using Nk9JhnBnnjYL76XI2IU;
using kLM2PvBmhhiGwLFaruY;
using D3uNaNBtBpwiqOMc1j9;
using jZmQmpBc8hsKAkgYa6f;
using reaZFMBBT8E13m8ZiZS;
using pmEBXGJb9GBRxUAU3Dt;
using JTQupXJuuDCtKTSIoD2;
using Ych2OsJayn1WkQTlZY3;
using A3olqgJqkJe7RVd8wvW;
using mV3I3uJdnbFsFX7MW5O;
using knUCgrJx3qoL53pAuyS;
using qQXX4AJ0D2T9CUD0465;
using M3ZJFBJ3fXvQN6nASrn;

namespace DesignerCommands
{
    internal partial class CommandService {
        /// <summary>
        /// Target of the context-aware bindings, held as UIElement because that type exposes
        /// CommandBindings.
        /// </summary>
        private readonly UIElement designPanel;
        /// <summary>
        /// Kept as object and cast to UIElement each time a surface binding is added, so the
        /// surface must be a UIElement for those overloads to work.
        /// </summary>
        private readonly object designSurface;
        private readonly object handleEdit;
        /// <summary>
        /// Handed to every two-argument handler at execute and can-execute time, so handlers see
        /// the context as it is when the command fires.
        /// </summary>
        private readonly DesignContext context;
        private readonly IUndoRedoCommands undoRedoCommands;

        public CommandService([NotNull] DesignContext context, [NotNull] ICSharpCode.WpfDesign.Designer.DesignSurface designSurface, [NotNull] EditHandle handleEdit, [NotNull] IUndoRedoCommands undoRedoCommands) {
            if (context == null)
                throw new ArgumentNullException("context");
            if (designSurface == null)
                throw new ArgumentNullException("designSurface");
            if (handleEdit == null)
                throw new ArgumentNullException("handleEdit");
            if (undoRedoCommands == null)
                throw new ArgumentNullException("undoRedoCommands");
            // Checked apart from the cast below, so a missing panel and a panel of the wrong type
            // raise different messages.
            if (context.Services.DesignPanel == null)
                throw new ArgumentNullException("context.Services.DesignPanel");

            // as yields null for a panel that is not a UIElement, and the next check turns that
            // into an exception.
            designPanel = context.Services.DesignPanel as UIElement;
            if (designPanel == null)
                throw new ArgumentNullException("context.Services.DesignPanel must be UIElement");
            this.handleEdit = handleEdit;
            this.designSurface = designSurface;
            this.undoRedoCommands = undoRedoCommands;
            this.context = context;
        }

        /// <summary>
        /// Each call adds bindings to the panel and surface collections, so calling it a second
        /// time adds a second set of bindings.
        /// </summary>
        public void BindCommands() {
            BindUndo(undoRedoCommands);
            BindEditCommands();
            BindAlignCommands();
            BindFontCommands();
            BindLabelCommands();

            // Registered after the grouped bindings. Which overload it uses, and so whether it
            // lands on the panel or the surface, follows from the signatures of the
            // SettingOperation members.
            RegisterCommand(FenviDorCommands.SetProperties, SettingOperation.SetProperties, SettingOperation.CanSetProperties);
        }

        /// <summary>
        /// 撤销\重做
        /// </summary>
        /// <param name="undoRedoCommands"></param>
        private void BindUndo(IUndoRedoCommands undoRedoCommands) {
            // The inner commands are captured once here, and the lambdas forward both execute and
            // can-execute to them, passing the routed parameter through unchanged.
            var undo = undoRedoCommands.UndoCommand;
            var redo = undoRedoCommands.RedoCommand;
            // One-parameter lambdas match only the Action<object> overload, so undo and redo are
            // bound on the design surface rather than the panel.
            RegisterCommand(FenviDorCommands.StudioUndo, (param) => undo.Execute(param), (param) => undo.CanExecute(param));
            RegisterCommand(FenviDorCommands.StudioRedo, (param) => redo.Execute(param), (param) => redo.CanExecute(param));

        }

        /// <summary>
        /// Label commands have their own move and align set, separate from the component moves, and
        /// each command is paired with its operation's execute method and matching can-execute
        /// check.
        /// </summary>
        private void BindLabelCommands() {
            RegisterCommand(LabelCommands.MoveLeft, LabelMoveLeftOperation.MoveLeft, LabelMoveLeftOperation.CanMoveLeftExecute);
            RegisterCommand(LabelCommands.MoveRight, LabelMoveRightOperation.MoveRight, LabelMoveRightOperation.CanMoveRightExecute);
            RegisterCommand(LabelCommands.MoveUp, LabelMoveUpOperation.MoveUp, LabelMoveUpOperation.CanMoveUpExecute);
            RegisterCommand(LabelCommands.MoveDown, LabelMoveDownOperation.MoveDown, LabelMoveDownOperation.CanMoveDownExecute);
            RegisterCommand(LabelCommands.MoveCenter, LabelMoveCenterOperation.MoveCenter, LabelMoveCenterOperation.CanMoveCenterExecute);
            RegisterCommand(LabelCommands.AlignLeft, LabelAlignLeftOperation.AlignLeft, LabelAlignLeftOperation.CanAlignLeftExecute);
            RegisterCommand(LabelCommands.AlignRight, LabelAlignRightOperation.AlignRight, LabelAlignRightOperation.CanAlignRightExecute);
            RegisterCommand(LabelCommands.AlignTop, LabelAlignTopOperation.AlignTop, LabelAlignTopOperation.CanAlignTopExecute);
            RegisterCommand(LabelCommands.AlignBottom, LabelAlignBottomOperation.AlignBottom, LabelAlignBottomOperation.CanAlignBottomExecute);
            RegisterCommand(LabelCommands.AlignHorizontalCenter, LabelAlignHorizontalCenterOperation.AlignHorizontalCenter, LabelAlignHorizontalCenterOperation.CanAlignHorizontalCenterExecute);
            RegisterCommand(LabelCommands.AlignVerticalCenter, LabelAlignVerticalCenterOperation.AlignVerticalCenter, LabelAlignVerticalCenterOperation.CanAlignVerticalCenterExecute);
        }

        /// <summary>
        /// Preview and cancel-preview commands sit beside the setters for font name, size and
        /// color. The color pair goes through the color helper instead of an operation class.
        /// </summary>
        private void BindFontCommands() {
            RegisterCommand(FontCommands.SetFontName, SetFontNameOperation.SetFontName, SetFontNameOperation.CanSetFontName);
            RegisterCommand(FontCommands.PreviewFontName, FontNamePreviewOperation.PreviewFontName, FontNamePreviewOperation.CanPreviewFontName);
            RegisterCommand(FontCommands.CancelPreviewFontName, FontNamePreviewOperation.CancelPreviewFontName, FontNamePreviewOperation.CanCancelPreviewFontName);
            RegisterCommand(FontCommands.SetFontSize, SetFontSizeOperation.SetFontSize, SetFontSizeOperation.CanSetFontSize);
            RegisterCommand(FontCommands.PreviewFontSize, FontSizePreviewOperation.PreviewFontSize, FontSizePreviewOperation.CanPreviewFontSize);
            RegisterCommand(FontCommands.CancelPreviewFontSize, FontSizePreviewOperation.CancelPreviewFontSize, FontSizePreviewOperation.CanCancelPreviewFontSize);
            RegisterCommand(FontCommands.SetFontBold, SetFontBoldOperation.SetFontBold, SetFontBoldOperation.CanSetFontBold);
            RegisterCommand(FontCommands.SetFontItalic, SetFontItalicOperation.SetFontItalic, SetFontItalicOperation.CanSetFontItalic);
            RegisterCommand(FontCommands.SetFontUnderline, SetFontUnderlineOperation.SetFontUnderline, SetFontUnderlineOperation.CanSetFontUnderline);
            RegisterCommand(FontCommands.SetTextAlignment, SetTextAlignmentOperation.SetTextAlignment, SetTextAlignmentOperation.CanSetTextAlignment);
            RegisterCommand(FontCommands.SetSameFont, SetSameFontOperation.SetSameFont, SetSameFontOperation.CanSetSameFont);
            RegisterCommand(FontCommands.SetFontColor, SetFontColorOperation.SetFontColor, SetFontColorOperation.CanSetFontColor);
            RegisterCommand(FontCommands.PreviewFontColor, ColorServiceHelper.ApplyColor, ColorServiceHelper.IsColorApplicable);
            RegisterCommand(FontCommands.CancelPreviewFontColor, ColorServiceHelper.ResetColor, ColorServiceHelper.IsValidTarget);
        }

        /// <summary>
        /// Despite the name, this binds only the four component move commands.
        /// </summary>
        private void BindAlignCommands() {
            RegisterCommand(ComponentCommands.MoveLeft, MoveLeftOperation.MoveLeft, MoveLeftOperation.CanMoveLeftExecute);
            RegisterCommand(ComponentCommands.MoveRight, MoveRightOperation.MoveRight, MoveRightOperation.CanMoveRightExecute);
            RegisterCommand(ComponentCommands.MoveUp, MoveUpOperation.MoveUp, MoveUpOperation.CanMoveUpExecute);
            RegisterCommand(ComponentCommands.MoveDown, MoveDownOperation.MoveDown, MoveDownOperation.CanMoveDownExecute);
        }

        /// <summary>
        /// Handlers get the stored context plus the routed parameter. Because the binding sits on
        /// the design panel, it answers only commands whose route passes through the panel. For
        /// example, a command raised on an element inside the panel reaches this binding, calls
        /// execute(context, parameter) and stops there.
        /// </summary>
        private void RegisterCommand(ICommand command, Action<DesignContext, object> execute,
            Func<DesignContext, object, bool> canExecute) {
            designPanel.CommandBindings.Add(new CommandBinding(command,
                (sender, e) => {
                    execute(context, e.Parameter);
                    // Marking the event handled stops routing at this binding, so bindings on
                    // ancestors never run for this command.
                    e.Handled = true;
                },
                (sender, e) => {
                    // WPF asks again whenever it requeries command state, so the result tracks the
                    // context at that moment rather than at registration.
                    e.CanExecute = canExecute(context, e.Parameter);
                    e.Handled = true;
                }));
        }

        /// <summary>
        /// Parameterless overload that ignores the routed parameter and binds on the design
        /// surface.
        /// </summary>
        private void RegisterCommand(ICommand command, Action execute, Func<bool> canExecute) {
            ((UIElement)designSurface).CommandBindings.Add(new CommandBinding(command,
                (sender, e) => {
                    execute();
                    e.Handled = true;
                },
                (sender, e) => {
                    e.CanExecute = canExecute();
                    e.Handled = true;
                }));
        }

        /// <summary>
        /// Forwards only the routed parameter, with no context, and binds on the design surface.
        /// The undo and redo lambdas resolve to this overload.
        /// </summary>
        private void RegisterCommand(ICommand command, Action<object> execute, Func<object, bool> canExecute) {
            ((UIElement)designSurface).CommandBindings.Add(new CommandBinding(command,
                (sender, e) => {
                    execute(e.Parameter);
                    e.Handled = true;
                },
                (sender, e) => {
                    e.CanExecute = canExecute(e.Parameter);
                    e.Handled = true;
                }));
        }
    }
}

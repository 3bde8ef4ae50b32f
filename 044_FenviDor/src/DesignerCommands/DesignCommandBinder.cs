/*
 * Connects WPF routed commands to their handlers by adding CommandBindings to two elements.
 * Undo/redo and the studio edit commands go on the design surface, and the move, font, label and
 * set-properties commands go on the design panel taken from the design context's services. The
 * constructor checks all four dependencies and the panel and stores them in object-typed fields.
 * BindCommands must then be called once to add the bindings. Every binding helper wraps a handler
 * pair in a CommandBinding whose callbacks mark the routed event handled, and the Get…Command
 * methods supply the command instances, with undo/redo read from the injected undo/redo service.
 */
using System;
using ICSharpCode.WpfDesign;

namespace DesignerCommands {
    using System.Runtime.CompilerServices;

    internal partial class DesignCommandBinder {
        /// <summary>
        /// Held as object and cast back to DesignContext inside the panel binding callbacks, each
        /// time a panel command runs or is queried.
        /// </summary>
        readonly object context;
        /// <summary>
        /// Holds the panel after the constructor has confirmed it is a UIElement, so
        /// BindToDesignPanel can cast it directly without another check.
        /// </summary>
        readonly object designPanel;
        /// <summary>
        /// Cast to UIElement by both surface binders, so the DesignSurface passed in must be a
        /// UIElement for BindCommands to succeed.
        /// </summary>
        readonly object designSurface;
        /// <summary>
        /// The edit handler whose methods back the studio edit commands; cast back to IEditCommands
        /// in BindStudioCommands.
        /// </summary>
        readonly object handleEdit;
        readonly object undoRedoCommands;

        /// <summary>
        /// Validates before storing anything. A null argument throws ArgumentNullException naming
        /// that argument, and the design panel must be both present and a UIElement. No binding
        /// happens here; BindCommands does that.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DesignCommandBinder(
            [Torvoto.Annotations.NotNull] DesignContext context,
            [Torvoto.Annotations.NotNull] ICSharpCode.WpfDesign.Designer.DesignSurface designSurface,
            [Torvoto.Annotations.NotNull] EditCommands.IEditCommands handleEdit,
            [Torvoto.Annotations.NotNull] FenviDor.GraphicsDesigner.Services.IUndoRedoCommands undoRedoCommands) {
            // The four argument checks run in declaration order, so when several arguments are
            // null the message names the first one.
            if (context == null) {
                throw new ArgumentNullException("context");
            }
            if (designSurface == null) {
                throw new ArgumentNullException("designSurface");
            }
            if (handleEdit == null) {
                throw new ArgumentNullException("handleEdit");
            }
            if (undoRedoCommands == null) {
                throw new ArgumentNullException("undoRedoCommands");
            }
            // Checked before the cast so that a missing panel and a panel of the wrong type give
            // different messages.
            if (context.Services.DesignPanel == null) {
                throw new ArgumentNullException("context.Services.DesignPanel");
            }
            // The as-cast yields null for a non-UIElement panel, which is caught just below; a
            // direct cast would throw InvalidCastException instead.
            var uiElement = context.Services.DesignPanel as System.Windows.UIElement;
            if (uiElement == null) {
                throw new ArgumentNullException(
                    "context.Services.DesignPanel must be UIElement");
            }

            // Fields are assigned only after every check has passed; designPanel receives the cast
            // UIElement rather than the raw service value.
            this.context = context;
            this.designPanel = uiElement;
            this.designSurface = designSurface;
            this.handleEdit = handleEdit;
            this.undoRedoCommands = undoRedoCommands;
        }
    }
    internal partial class DesignCommandBinder {
        /// <summary>
        /// Each call appends a new set of CommandBindings to the surface and panel, so calling it
        /// twice leaves duplicate bindings for every command. Call it once, after construction.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BindCommands() {
            this.BindUndoRedoCommands();
            this.BindStudioCommands();
            this.BindMoveCommands();
            this.BindFontCommands();
            this.BindLabelCommands();
            // SetProperties is bound directly here rather than in a group method; its handlers
            // receive the stored context and the command parameter.
            this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetSetPropertiesCommand(),
                FenviDor.GraphicsDesigner.Operations.SettingOperation.SetProperties,
                FenviDor.GraphicsDesigner.Operations.SettingOperation.CanSetProperties);
        }
    }
    internal partial class DesignCommandBinder {
        /// <summary>
        /// Forwards the studio undo and redo commands on the surface to the undo/redo service's own
        /// commands. The service commands are read once, at binding time, so the bindings keep
        /// those instances even if the service property later returns different ones.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void BindUndoRedoCommands() {
            var undoCommand = (System.Windows.Input.ICommand) this.GetUndoCommand(this.undoRedoCommands);
            // The method groups undoCommand.Execute and CanExecute fit Action<object> and
            // Func<object,bool>, so the routed parameter reaches the service command unchanged.
            this.BindToSurface((System.Windows.Input.ICommand) this.GetStudioUndoCommand(), undoCommand.Execute,
                undoCommand.CanExecute);
            var redoCommand = (System.Windows.Input.ICommand) this.GetRedoCommand(this.undoRedoCommands);
            this.BindToSurface((System.Windows.Input.ICommand) this.GetStudioRedoCommand(), redoCommand.Execute,
                redoCommand.CanExecute);
        }

        /// <summary>
        /// The studio edit commands (copy, cut, paste, delete, select all, multi-copy, unselect
        /// all, control setting) are bound on the surface to the view content's edit handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void BindStudioCommands() {
            // Casts the stored field back to its interface; the constructor has already rejected
            // null.
            var edit = (EditCommands.IEditCommands) this.handleEdit;
            // BindActionToSurface ignores the routed command parameter, so each edit handler works
            // only from its own state. For example, a StudioCopy raised with a parameter still
            // calls edit.Copy() with no arguments.
            this.BindActionToSurface((System.Windows.Input.ICommand) this.GetStudioCopyCommand(), edit.Copy, edit.CanCopy);
            this.BindActionToSurface((System.Windows.Input.ICommand) this.GetStudioCutCommand(), edit.Cut, edit.CanCut);
            this.BindActionToSurface((System.Windows.Input.ICommand) this.GetStudioPasteCommand(), edit.Paste, edit.CanPaste);
            this.BindActionToSurface((System.Windows.Input.ICommand) this.GetStudioDeleteCommand(), edit.Delete, edit.CanDelete);
            this.BindActionToSurface((System.Windows.Input.ICommand) this.GetStudioSelectAllCommand(), edit.SelectAll, edit.CanSelectAll);
            this.BindActionToSurface((System.Windows.Input.ICommand) this.GetStudioMultiCopyCommand(), edit.MultiCopy, edit.CanMultiCopy);
            this.BindActionToSurface((System.Windows.Input.ICommand) this.GetStudioUnSelectAllCommand(), edit.UnSelectAll, edit.CanUnSelectAll);
            this.BindActionToSurface((System.Windows.Input.ICommand) this.GetStudioControlSettingCommand(), edit.ControlSetting, edit.CanControlSetting);
        }

        /// <summary>
        /// Binds the built-in WPF ComponentCommands for moving to handlers that take the design
        /// context and the parameter. Because the bindings sit on the panel, they answer only when
        /// the command is raised from the panel or an element inside it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void BindMoveCommands() {
            this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetMoveLeftCommand(),
                Nudge.Left.MoveLeftCommand.ExecuteOnContext,
                Nudge.Left.MoveLeftCommand.CanExecuteOnContext);
            this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetMoveRightCommand(),
                App.Nudging.MoveRightOperation.RunMoveRight,
                App.Nudging.MoveRightOperation.CanMoveRight);
            this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetMoveUpCommand(),
                App.Arranging.MoveUpOperation.RunMoveUp,
                App.Arranging.MoveUpOperation.CanMoveUp);
            this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetMoveDownCommand(),
                Nudge.Down.MoveDownCommand.ExecuteOnContext,
                Nudge.Down.MoveDownCommand.CanExecuteOnContext);
        }

        /// <summary>
        /// Name, size and colour each get a set command plus a preview and a cancel-preview
        /// command. This class keeps no preview state of its own; whatever a preview changes is
        /// managed by the bound handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void BindFontCommands() {
            this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetSetFontNameCommand(),
                FontFamilyActions.FontFamilyChange.ExecuteSetFontName,
                FontFamilyActions.FontFamilyChange.CanExecuteSetFontName);
            this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetPreviewFontNameCommand(),
                FontNameOps.TextCommandHelper.ExecutePreviewFontName,
                FontNameOps.TextCommandHelper.CanExecutePreviewFontName);
            this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetCancelPreviewFontNameCommand(),
                FontNameOps.TextCommandHelper.ExecuteCancelPreviewFontName,
                FontNameOps.TextCommandHelper.CanExecuteCancelPreviewFontName);
            this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetSetFontSizeCommand(),
                FontSizeActions.FontSizeChange.ExecuteSetFontSize,
                FontSizeActions.FontSizeChange.CanExecuteSetFontSize);
            this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetPreviewFontSizeCommand(),
                FontSizeOps.SizeCommandHelper.ExecutePreviewFontSize,
                FontSizeOps.SizeCommandHelper.CanExecutePreviewFontSize);
            this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetCancelPreviewFontSizeCommand(),
                FontSizeOps.SizeCommandHelper.ExecuteCancelPreviewFontSize,
                FontSizeOps.SizeCommandHelper.CanExecuteCancelPreviewFontSize);
            this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetSetFontBoldCommand(),
                BoldCommands.BoldToggleCommand.ExecuteSetFontBold,
                BoldCommands.BoldToggleCommand.CanExecuteSetFontBold);
            this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetSetFontItalicCommand(),
                SetFontItalicOps.SkewChange.ExecuteSetFontItalic,
                SetFontItalicOps.SkewChange.CanExecuteSetFontItalic);
            this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetSetFontUnderlineCommand(),
                SetFontUnderlineOps.UnderlineOperation.Apply,
                SetFontUnderlineOps.UnderlineOperation.CanApply);
            this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetSetTextAlignmentCommand(),
                SetTextAlignmentOps.TextAlignmentOperation.Apply,
                SetTextAlignmentOps.TextAlignmentOperation.CanApply);
            // This pairing binds QueueOperations as the execute handler and CanApply as the query.
            this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetSetSameFontCommand(),
                Hmi.Designer.TextFormatting.SameFontOperation.QueueOperations,
                Hmi.Designer.TextFormatting.SameFontOperation.CanApply);
            this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetSetFontColorCommand(),
                FontColorCommands.FontColorCommand.ExecuteSetFontColor,
                FontColorCommands.FontColorCommand.CanExecuteSetFontColor);
            this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetPreviewFontColorCommand(),
                ColorCommands.ColorCommandHelper.ExecutePreviewFontColor,
                ColorCommands.ColorCommandHelper.CanExecutePreviewFontColor);
            this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetCancelPreviewFontColorCommand(),
                ColorCommands.ColorCommandHelper.ExecuteCancelPreviewFontColor,
                ColorCommands.ColorCommandHelper.CanExecuteCancelPreviewFontColor);
        }
    }
    internal partial class DesignCommandBinder {
        /// <summary>
        /// Binds the label commands to the panel: five move commands, then six align commands in a
        /// braced block that only groups them and does not change scope or behaviour.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void BindLabelCommands() {
            this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetLabelMoveLeftCommand(),
                HorizontalTextAlignment.HorizontalTextAlignmentOperation.ExecuteLabelMoveLeft,
                HorizontalTextAlignment.HorizontalTextAlignmentOperation.CanExecuteLabelMoveLeft);
            this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetLabelMoveRightCommand(),
                TextAlignRightTools.AlignTextRightAction.ExecuteRightAlign,
                TextAlignRightTools.AlignTextRightAction.CanExecuteRightAlign);
            this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetLabelMoveUpCommand(),
                TextAlignUpTools.AlignTextUpAction.ExecuteUpAlign,
                TextAlignUpTools.AlignTextUpAction.CanExecuteUpAlign);
            this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetLabelMoveDownCommand(),
                LabelMoveDownOps.VerticalTextAlignmentOperation.ExecuteLabelMoveDown,
                LabelMoveDownOps.VerticalTextAlignmentOperation.CanExecuteLabelMoveDown);
            this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetLabelMoveCenterCommand(),
                HorizontalLabelCentering.HorizontalCenterLabel.ExecuteLabelMoveCenter,
                HorizontalLabelCentering.HorizontalCenterLabel.CanExecuteLabelMoveCenter);
            {
                this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetLabelAlignLeftCommand(),
                    Designer.TextLabel.LeftAlignLabelAction.Apply,
                    Designer.TextLabel.LeftAlignLabelAction.CanApply);
                this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetLabelAlignRightCommand(),
                    TextLabelAlignment.RightAlignTextAction.Apply,
                    TextLabelAlignment.RightAlignTextAction.CanApply);

                this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetLabelAlignTopCommand(),
                    TextLabelAlignment.TopAlignLabelsAction.ExecuteLabelAlignTop,
                    TextLabelAlignment.TopAlignLabelsAction.CanExecuteLabelAlignTop);
                this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetLabelAlignBottomCommand(),
                    LabelAlignBottomOps.AlignBottomOperation.RunOnContext,
                    LabelAlignBottomOps.AlignBottomOperation.CanRun);

                this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetLabelAlignHorizontalCenterCommand(),
                    TextAlignmentPlugin.CenterTextLabelsCommand.RunForContext,
                    TextAlignmentPlugin.CenterTextLabelsCommand.CanHandle);
                this.BindToDesignPanel((System.Windows.Input.ICommand) this.GetLabelAlignVerticalCenterCommand(),
                    VerticalLabelCentering.VerticalCenterLabel.ExecuteLabelAlignVCenter,
                    VerticalLabelCentering.VerticalCenterLabel.CanExecuteLabelAlignVCenter);
            }
        }
    }
    internal partial class DesignCommandBinder {
        /// <summary>
        /// Adds a binding to the design panel whose callbacks pass the stored context and the
        /// routed parameter to the given handlers. Both callbacks set Handled, so once this binding
        /// answers, routing stops and no outer element's binding for the same command is consulted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void BindToDesignPanel(
            System.Windows.Input.ICommand command,
            Action<
                ICSharpCode.WpfDesign.DesignContext,
                object> execute,
            Func<
                ICSharpCode.WpfDesign.DesignContext,
                object,
                bool> canExecute) {
            ((System.Windows.UIElement) this.designPanel).CommandBindings.Add(
                new System.Windows.Input.CommandBinding(command, (sender, e) => {
                    // The context is cast from object on every invocation rather than once at
                    // binding time.
                    execute((ICSharpCode.WpfDesign.
                    DesignContext) this.context,
                        e.Parameter);
                    // Marking the executed event handled keeps it from bubbling further up the
                    // element tree after the handler has run.
                    e.Handled = true;
                }, (sender, e) => {
                    // The handler's answer becomes the command's enabled state. For example,
                    // canExecute returning false disables the command, and because Handled is set
                    // next, no ancestor binding can enable it.
                    e.CanExecute = canExecute((ICSharpCode.WpfDesign.DesignContext) this.context,
                        e.Parameter);
                    // Without this, the query would keep bubbling, and an ancestor binding for the
                    // same command could override the panel's answer.
                    e.Handled = true;
                }));
        }
        /// <summary>
        /// Same pattern as BindToSurface, but the handlers take no parameter; the studio edit
        /// commands use it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void BindActionToSurface(
            System.Windows.Input.ICommand command,
            Action execute,
            Func<
                bool> canExecute) {
            ((System.Windows.UIElement) this.designSurface).CommandBindings.Add(
                new System.Windows.Input.CommandBinding(command, (sender, e) => {
                    // e.Parameter is dropped here, which is the only difference from
                    // BindToSurface.
                    execute();
                    e.Handled = true;
                }, (sender, e) => {
                    // Like the panel binder, this sets Handled so the surface's answer is final
                    // for the command.
                    e.CanExecute = canExecute();
                    e.Handled = true;
                }));
        }
        /// <summary>
        /// Adds a surface binding that passes only the routed parameter to the handlers, with no
        /// design context. Undo and redo use it so the parameter reaches the service commands
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void BindToSurface(
            System.Windows.Input.ICommand command,
            Action<
                object> execute,
            Func<object,
                bool> canExecute) {
            ((System.Windows.UIElement) this.designSurface).CommandBindings.Add(
                new System.Windows.Input.CommandBinding(command, (sender, e) => {
                    // Execution is marked handled after the forwarded call returns; if the call
                    // throws, Handled is never set.
                    execute(e.Parameter);
                    e.Handled = true;
                }, (sender, e) => {
                    // The handler's result is copied into CanExecute, and the query is then marked
                    // handled.
                    e.CanExecute = canExecute(e.Parameter);
                    e.Handled = true;
                }));
        }
    }
    internal partial class DesignCommandBinder {
        /// <summary>
        /// The command getters return object, and every call site casts the result to ICommand, so
        /// a member that is not an ICommand fails with InvalidCastException when BindCommands runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetSetPropertiesCommand() {
            return FenviDor.Commands.FenviDorCommands.SetProperties;
        }
        /// <summary>
        /// The four move getters return WPF's built-in ComponentCommands, which other WPF controls
        /// can also bind. Panel bindings answer only for routes through the panel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetMoveLeftCommand() {
            return System.Windows.Input.ComponentCommands.MoveLeft;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetMoveRightCommand() {
            return System.Windows.Input.ComponentCommands.MoveRight;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetMoveUpCommand() {
            return System.Windows.Input.ComponentCommands.MoveUp;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetMoveDownCommand() {
            return System.Windows.Input.ComponentCommands.MoveDown;
        }
        /// <summary>
        /// The font getters read static members of FontCommands; each is paired in BindFontCommands
        /// with handlers taking the design context and the parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetSetFontNameCommand() {
            return FenviDor.Commands.FontCommands.SetFontName;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetPreviewFontNameCommand() {
            return FenviDor.Commands.FontCommands.PreviewFontName;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetCancelPreviewFontNameCommand() {
            return FenviDor.Commands.FontCommands.CancelPreviewFontName;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetSetFontSizeCommand() {
            return FenviDor.Commands.FontCommands.SetFontSize;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetPreviewFontSizeCommand() {
            return FenviDor.Commands.FontCommands.PreviewFontSize;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetCancelPreviewFontSizeCommand() {
            return FenviDor.Commands.FontCommands.CancelPreviewFontSize;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetSetFontBoldCommand() {
            return FenviDor.Commands.FontCommands.SetFontBold;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetSetFontItalicCommand() {
            return FenviDor.Commands.FontCommands.SetFontItalic;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetSetFontUnderlineCommand() {
            return FenviDor.Commands.FontCommands.SetFontUnderline;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetSetTextAlignmentCommand() {
            return FenviDor.Commands.FontCommands.SetTextAlignment;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetSetSameFontCommand() {
            return FenviDor.Commands.FontCommands.SetSameFont;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetSetFontColorCommand() {
            return FenviDor.Commands.FontCommands.SetFontColor;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetPreviewFontColorCommand() {
            return FenviDor.Commands.FontCommands.PreviewFontColor;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetCancelPreviewFontColorCommand() {
            return FenviDor.Commands.FontCommands.CancelPreviewFontColor;
        }
        /// <summary>
        /// The label getters read LabelCommands, which is separate from ComponentCommands; label
        /// moves and component moves therefore bind independently even though the names are
        /// similar.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetLabelMoveLeftCommand() {
            return FenviDor.Commands.LabelCommands.MoveLeft;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetLabelMoveRightCommand() {
            return FenviDor.Commands.LabelCommands.MoveRight;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetLabelMoveUpCommand() {
            return FenviDor.Commands.LabelCommands.MoveUp;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetLabelMoveDownCommand() {
            return FenviDor.Commands.LabelCommands.MoveDown;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetLabelMoveCenterCommand() {
            return FenviDor.Commands.LabelCommands.MoveCenter;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetLabelAlignLeftCommand() {
            return FenviDor.Commands.LabelCommands.AlignLeft;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetLabelAlignRightCommand() {
            return FenviDor.Commands.LabelCommands.AlignRight;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetLabelAlignTopCommand() {
            return FenviDor.Commands.LabelCommands.AlignTop;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetLabelAlignBottomCommand() {
            return FenviDor.Commands.LabelCommands.AlignBottom;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetLabelAlignHorizontalCenterCommand() {
            return FenviDor.Commands.LabelCommands.AlignHorizontalCenter;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetLabelAlignVerticalCenterCommand() {
            return FenviDor.Commands.LabelCommands.AlignVerticalCenter;
        }
        /// <summary>
        /// The studio getters read FenviDorCommands; these commands are bound on the design
        /// surface, not the panel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetStudioCopyCommand() {
            return FenviDor.
            Commands.FenviDorCommands.StudioCopy;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetStudioCutCommand() {
            return FenviDor.
            Commands.FenviDorCommands.StudioCut;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetStudioPasteCommand() {
            return FenviDor.
            Commands.FenviDorCommands.StudioPaste;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetStudioDeleteCommand() {
            return FenviDor.
            Commands.FenviDorCommands.StudioDelete;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetStudioSelectAllCommand() {
            return FenviDor.
            Commands.FenviDorCommands.StudioSelectAll;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetStudioMultiCopyCommand() {
            return FenviDor.
            Commands.FenviDorCommands.StudioMultiCopy;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetStudioUnSelectAllCommand() {
            return FenviDor.
            Commands.FenviDorCommands.StudioUnSelectAll;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetStudioControlSettingCommand() {
            return FenviDor.
            Commands.FenviDorCommands.StudioControlSetting;
        }
        /// <summary>
        /// Studio redo and undo are the surface-side commands that forward to the undo/redo
        /// service's commands.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetStudioRedoCommand() {
            return FenviDor.Commands.FenviDorCommands.StudioRedo;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetStudioUndoCommand() {
            return FenviDor.Commands.FenviDorCommands.StudioUndo;
        }
        /// <summary>
        /// Reads RedoCommand from the object passed in, which BindUndoRedoCommands supplies as the
        /// stored undoRedoCommands field. An argument of another type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetRedoCommand(object a) {
            return ((FenviDor.GraphicsDesigner.Services.IUndoRedoCommands) a).RedoCommand;
        }
        /// <summary>
        /// Mirrors GetRedoCommand for UndoCommand; the returned value is cast to ICommand by the
        /// caller before its Execute and CanExecute are bound.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        object GetUndoCommand(object a) {
            return ((FenviDor.GraphicsDesigner.Services.IUndoRedoCommands) a).UndoCommand;
        }
    }
}

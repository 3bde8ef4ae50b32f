/*
 * Mirrors the WPF designer's UndoService transactions into a Reversible undo/redo session. Init
 * stores the service and binder and subscribes to the service's start, commit and abort events.
 * Each start opens a session transaction holding an UndoStateEdit marker, each commit closes it,
 * and each abort rolls it back. When the session history moves, reversing that marker calls the
 * designer's own Undo or Redo, with binder.EnableBinding set to false for the duration.
 */
using System.Windows;
using ICSharpCode.WpfDesign.Designer.Services;
using Reversible;
using FenviDor.GraphicsDesign;

namespace FenviDor.GraphicsDesigner
{
    /// <summary>
    /// Undo\Redo 操作会话，将设计器撤销服务的事务同步到可逆撤销栈
    /// </summary>
    public class DesignerUndoRedoSession : UndoRedoSession
    {
        private UndoService serviceContainer;
        private IGraphicBinder binder;

        /// <summary>
        /// Set by the start handler and cleared to null by the commit or abort handler.
        /// </summary>
        private Transaction currentTransaction;
        /// <summary>
        /// True only while the abort handler's Rollback runs; UndoStateEdit.Reverse reads it to
        /// skip calling the designer service.
        /// </summary>
        private bool inInterruptTransaction;

        /// <summary>
        /// 初始化撤销栈
        /// </summary>
        public void Init(UndoService undoService, IGraphicBinder graphicBinder)
        {
            serviceContainer = undoService;
            binder = graphicBinder;

            serviceContainer.TransactionStarted += UndoService_TransactionStarted;
            serviceContainer.TransactionCommited += UndoService_TransactionCommited;
            serviceContainer.TransactionAborted += UndoService_TransactionAborted;
        }


        void UndoService_TransactionStarted(object sender, TransactionItemEventArgs e)
        {
            // Each designer transaction opens a matching transaction in this session; the marker
            // edit added here replays the designer's own undo or redo when the history moves. It is
            // isolated: an edit left open by another window (a modeless editor) doesn't take it in.
            this.currentTransaction = this.Begin(e.Item.Title, true);

            this.currentTransaction.AddEdit(new UndoStateEdit(this, serviceContainer));
        }
        void UndoService_TransactionCommited(object sender, TransactionItemEventArgs e)
        {
            this.currentTransaction.Commit();
            this.currentTransaction = null;
        }

        void UndoService_TransactionAborted(object sender, TransactionItemEventArgs e)
        {
            try
            {
                binder.EnableBinding = false;
                //在内部撤消时需要禁用这个 编辑操作子的Aborted事件， 重新启用的工作将由此类的Reverse处理
                inInterruptTransaction = true;
                // Rollback reverses the marker edit, but because the flag is set, Reverse returns
                // at once without calling Undo on the designer service.
                currentTransaction.Rollback();
            }
            finally
            {
                // The finally block restores binding and clears the flag even if Rollback throws.
                binder.EnableBinding = true;
                inInterruptTransaction = false;
            }
            this.currentTransaction = null;
        }

        protected override void RedoCore(int count)
        {
            try
            {
                binder.EnableBinding = false;
                // Binding stays off for the whole batch of count steps, and each marker edit
                // replayed here calls UndoService.Redo.
                base.RedoCore(count);
            }
            finally
            {
                binder.EnableBinding = true;
            }
        }

        protected override void UndoCore(int count)
        {
            try
            {
                binder.EnableBinding = false;
                base.UndoCore(count);
            }
            finally
            {
                binder.EnableBinding = true;
            }
        }


        /// <summary>
        /// 从 Undo\Redo 会话的撤销栈和重做栈中可逆的编辑
        /// </summary>
        private class UndoStateEdit : Edit, IEditMarker
        {
            /// <summary>
            /// This value alternates on each Reverse: when false the next call undoes, when true it
            /// redoes; for example, an undo calls Undo and sets it true, and the following redo
            /// calls Redo and sets it false.
            /// </summary>
            private bool repeat;
            private readonly object container;
            private readonly object session;
            public UndoStateEdit(DesignerUndoRedoSession session, UndoService service)
            {
                this.session = session;
                container = service;
            }
            public override Edit Reverse()
            {
                if (((DesignerUndoRedoSession)session).inInterruptTransaction)
                    return this;//解决因为在事务内部取消，引起的撤消失败，因此在外部屏蔽 内部发生的取消并锁定撤消栈，撤消成功后解锁恢复

                if (!repeat)
                {
                    // The state flips even when CanUndo or CanRedo is false and nothing is called.
                    if (((UndoService)container).CanUndo)
                        ((UndoService)container).Undo();
                    repeat = true;
                }
                else
                {
                    if (((UndoService)container).CanRedo)
                        ((UndoService)container).Redo();
                    repeat = false;
                }

                // It returns itself, so the same instance serves as its own inverse on the
                // opposite stack.
                return this;
            }

            #region IEditMarker Members

            public MarkerTypes MarkerType { get { return MarkerTypes.Event; } }


            #endregion
        }
    }
}

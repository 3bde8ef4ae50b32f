/*
 * Merges several child undo/redo sessions into one history for the graph designer page. Each
 * session passed to AddSession has its history changes recorded here as a MergedEdit carrying the
 * child's undo text. Undoing or redoing this session therefore steps the child that made the
 * change. Each time a merged edit runs, it raises CurrentExcuteSessionChanged with that child so
 * listeners can switch to it.
 */
using FenviDor.GraphicsDesigner;
using System;
using System.Collections.Generic;
using Reversible;

namespace FenviDor.HMI
{
    /// <summary>
    /// 图形设计器页的撤销恢复。
    /// </summary>
    public class GraphDesignerUndoRedoSession : UndoRedoSession
    {
        private readonly IList<UndoRedoSession> _sessions;

        public event EventHandler<CurrentExcuteSessionChangedEventArgs> CurrentExcuteSessionChanged;

        private void OnCurrentExcuteSessionChanged(CurrentExcuteSessionChangedEventArgs e)
        {
            var handler = CurrentExcuteSessionChanged;
            if (handler != null) handler(this, e);
        }

        public GraphDesignerUndoRedoSession() : base("GraphDesignerUndoRedoSession", false)
        {
            _sessions = new List<UndoRedoSession>();
        }

        public void AddSession(UndoRedoSession session)
        {
            session.HistoryChanged += OnHistoryChanged;
            _sessions.Add(session);
        }

        /// <summary>
        /// Unsubscribing stops further changes in the child from being recorded, while entries
        /// already recorded keep their reference to it.
        /// </summary>
        public void RemoveSession(UndoRedoSession session)
        {
            session.HistoryChanged -= OnHistoryChanged;
            _sessions.Remove(session);
        }

        #region Implementation of IUndoRedoSession

        /// <summary>
        /// Runs for every history change in a registered child, and turns each one into a single
        /// merged entry in this session.
        /// </summary>
        private void OnHistoryChanged(object sender, EventArgs e)
        {
            UndoRedoSession session = sender as UndoRedoSession;
            if (session == null)
                throw new ArgumentNullException("session");

            // 重几执行时，为了避免触发新的Edit，不用注册撤销Edit
            if (Transaction.IsReversing)
                return;

            // The merged entry is labelled with the child's current undo text.
            using (Transaction transaction = Begin(session.GetUndoText(), false))
            {
                transaction.AddEdit(new MergedEdit(this, session));
                transaction.Commit();
            }
        }

        private class MergedEdit : Edit
        {
            private readonly GraphDesignerUndoRedoSession _graphDesignerUndoRedoSession;
            private readonly UndoRedoSession _session;

            /// <summary>
            /// False until the first Reverse. The same edit object serves as its own inverse, so
            /// this flag decides whether the next call undoes or redoes the child.
            /// </summary>
            private bool _undo;

            public MergedEdit(GraphDesignerUndoRedoSession graphDesignerUndoRedoSession, UndoRedoSession session)
            {
                if (graphDesignerUndoRedoSession == null)
                    throw new ArgumentNullException("graphDesignerUndoRedoSession");

                if (session == null)
                    throw new ArgumentNullException("session");

                _graphDesignerUndoRedoSession = graphDesignerUndoRedoSession;
                _session = session;
            }

            #region Overrides of Edit

            /// <summary>
            /// Alternates between undo and redo. The first call undoes the child and sets the flag,
            /// the second redoes it and clears the flag, and the third undoes again. The flag flips
            /// even when the child cannot undo or redo.
            /// </summary>
            public override Edit Reverse()
            {
                if (!_undo)
                {
                    if (_session.CanUndo())
                    {
                        _session.Undo();
                    }

                    _undo = true;
                }
                else
                {
                    if (_session.CanRedo())
                    {
                        _session.Redo();
                    }

                    _undo = false;
                }

                _graphDesignerUndoRedoSession.OnCurrentExcuteSessionChanged(new CurrentExcuteSessionChangedEventArgs(_session));

                return this;
            }

            #endregion
        }

        #endregion IUndoRedoSession
    }

    /// <summary>
    /// Names the child session whose history a merged edit just stepped, and it can never be null.
    /// </summary>
    public class CurrentExcuteSessionChangedEventArgs : EventArgs
    {
        public UndoRedoSession Session { get; private set; }

        public CurrentExcuteSessionChangedEventArgs(UndoRedoSession session)
        {
            if (session == null)
                throw new ArgumentNullException("session");

            Session = session;
        }
    }
}

// Stand-in for Reversible.UndoRedoSession: the undo and redo history of one editor. Each transaction begun
// through the session and committed becomes one undo step; Undo/Redo reverse the steps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Reversible
{
    public class UndoRedoSession : IDisposable
    {
        private readonly List<Transaction> _undo = new List<Transaction>();
        private readonly List<Transaction> _redo = new List<Transaction>();
        private readonly List<Transaction> _open = new List<Transaction>();

        public UndoRedoSession() : this(null, false) { }

        /// <param name="name">The session's name.</param>
        /// <param name="isolated">Whether the session's transactions are begun isolated (they never join an outer transaction).</param>
        public UndoRedoSession(string name, bool isolated)
        {
            Name = name;
            IsIsolated = isolated;
        }

        public string Name { get; private set; }

        public bool IsIsolated { get; private set; }

        /// <summary>Raised when a step was added, undone or redone, or the history was cleared.</summary>
        public event EventHandler HistoryChanged;

        public static UndoRedoSession Create()
        {
            return new UndoRedoSession();
        }

        /// <summary>Begins a transaction whose commit becomes one undo step of this session, and makes it current.</summary>
        public Transaction Begin(string name = null, bool isolated = false)
        {
            var transaction = Transaction.BeginIn(this, name, isolated || IsIsolated);
            _open.Add(transaction);
            return transaction;
        }

        /// <summary>Begins a transaction that the caller made (a subclass such as the project's own) as one undo step of this session.</summary>
        public T Begin<T>(T transaction) where T : Transaction
        {
            Transaction.BeginIn(this, transaction, IsIsolated);
            _open.Add(transaction);
            return transaction;
        }

        public bool CanUndo()
        {
            return _undo.Count > 0;
        }

        public bool CanRedo()
        {
            return _redo.Count > 0;
        }

        /// <summary>Undoes the last <paramref name="count"/> steps.</summary>
        public void Undo(int count = 1)
        {
            if (count <= 0 || !CanUndo()) return;
            UndoCore(Math.Min(count, _undo.Count));
            OnHistoryChanged();
        }

        /// <summary>Redoes the last <paramref name="count"/> undone steps.</summary>
        public void Redo(int count = 1)
        {
            if (count <= 0 || !CanRedo()) return;
            RedoCore(Math.Min(count, _redo.Count));
            OnHistoryChanged();
        }

        protected virtual void UndoCore(int count)
        {
            for (var i = 0; i < count && _undo.Count > 0; i++)
            {
                var step = _undo[_undo.Count - 1];
                _undo.RemoveAt(_undo.Count - 1);
                step.Reverse();
                _redo.Add(step);
            }
        }

        protected virtual void RedoCore(int count)
        {
            for (var i = 0; i < count && _redo.Count > 0; i++)
            {
                var step = _redo[_redo.Count - 1];
                _redo.RemoveAt(_redo.Count - 1);
                step.Reverse();
                _undo.Add(step);
            }
        }

        /// <summary>The name of the step that Undo() would undo.</summary>
        public string GetUndoText()
        {
            return _undo.Count > 0 ? _undo[_undo.Count - 1].ToString() : string.Empty;
        }

        /// <summary>The names of the undo steps, the next one to undo first.</summary>
        public string[] GetUndoTextList()
        {
            return Enumerable.Reverse(_undo).Select(t => t.ToString()).ToArray();
        }

        /// <summary>The names of the redo steps, the next one to redo first.</summary>
        public string[] GetRedoTextList()
        {
            return Enumerable.Reverse(_redo).Select(t => t.ToString()).ToArray();
        }

        /// <summary>Forgets the history; the changes stay.</summary>
        public void ClearEdits()
        {
            _undo.Clear();
            _redo.Clear();
            OnHistoryChanged();
        }

        /// <summary>Forgets the oldest undo steps beyond the newest <paramref name="count"/>; the changes stay.</summary>
        public void TrimEdits(int count)
        {
            if (count >= 0 && _undo.Count > count) _undo.RemoveRange(0, _undo.Count - count);
        }

        /// <summary>Commits the transactions of this session that are still open, innermost first.</summary>
        public void Commit()
        {
            foreach (var transaction in Enumerable.Reverse(_open).ToList())
                if (!transaction.IsFinished) transaction.Commit();
            _open.Clear();
        }

        /// <summary>Rolls back the transactions of this session that are still open and forgets the history.</summary>
        public void Dispose()
        {
            foreach (var transaction in Enumerable.Reverse(_open).ToList())
                if (!transaction.IsFinished) transaction.Rollback();
            _open.Clear();
            _undo.Clear();
            _redo.Clear();
        }

        internal void Push(Transaction step)
        {
            _open.Remove(step);
            _undo.Add(step);
            _redo.Clear();
            OnHistoryChanged();
        }

        protected virtual void OnHistoryChanged()
        {
            var handler = HistoryChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }
}

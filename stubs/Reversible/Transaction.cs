// Stand-in for Reversible.Transaction: the ambient (per thread) recording of edits. A transaction begun
// inside another one becomes one edit of it on Commit; one begun through an UndoRedoSession becomes one
// undo step of that session; disposing a transaction that was not committed rolls its edits back. While a
// transaction is reversed (undo, redo, rollback) it is the current one, and nothing is recorded.
using System;
using System.Collections.Generic;

namespace Reversible
{
    public class Transaction : Edit, IDisposable
    {
        [ThreadStatic] private static Transaction _current;
        [ThreadStatic] private static int _suppressed;
        [ThreadStatic] private static int _reversing;
        [ThreadStatic] private static Transaction _reversed;

        /// <summary>The recorded edits, oldest first.</summary>
        protected readonly List<Edit> edits = new List<Edit>();

        /// <summary>How many of the edits are applied: all after recording, none after an undo.</summary>
        protected int currentIndex;

        private readonly Transaction _previous;
        private readonly bool _suppressRecording;
        private int _cleanCount;
        private bool _markedDirty;

        public Transaction(Transaction parentTrans, string transName, bool isolated = false)
        {
            Parent = parentTrans;
            Name = transName;
            IsIsolated = isolated;
            Session = parentTrans != null ? parentTrans.Session : null;
            _previous = _current;
        }

        private Transaction(Transaction parentTrans, string transName, bool isolated, bool suppressRecording, UndoRedoSession session)
            : this(parentTrans, transName, isolated)
        {
            _suppressRecording = suppressRecording;
            if (session != null) Session = session;
        }

        /// <summary>The innermost open transaction of this thread, or the one being reversed; null while recording is suppressed.</summary>
        public static Transaction Current
        {
            get { return _reversing > 0 ? _reversed : Recording; }
        }

        /// <summary>The transaction that records edits now: none while recording is suppressed or history is replayed.</summary>
        private static Transaction Recording
        {
            get { return _suppressed > 0 || _reversing > 0 ? null : _current; }
        }

        /// <summary>True while an undo, redo or rollback is running on this thread.</summary>
        public static bool IsReversing
        {
            get { return _reversing > 0; }
        }

        /// <summary>Stops recording until the returned object is disposed.</summary>
        public static IDisposable SuppressRecording
        {
            get
            {
                _suppressed++;
                return new Scope(() => _suppressed--);
            }
        }

        public Transaction Parent { get; private set; }

        public string Name { get; private set; }

        public bool IsIsolated { get; private set; }

        /// <summary>The session whose history this transaction ends in, if any.</summary>
        public UndoRedoSession Session { get; private set; }

        public bool IsFinished { get; private set; }

        public bool IsCommitted { get; private set; }

        /// <summary>True when edits were recorded since the last MarkClean, or MarkDirty was called.</summary>
        public bool IsDirty
        {
            get { return _markedDirty || edits.Count > _cleanCount; }
        }

        /// <summary>The recorded edits; the owner may clear them to drop the history they hold.</summary>
        public List<Edit> Edits
        {
            get { return edits; }
        }

        public event EventHandler Reversed;

        /// <summary>Begins a transaction inside the current one (or a standalone one) and makes it current.</summary>
        public static Transaction Begin(string name = null, bool isolated = false, bool suppressRecording = false)
        {
            return Start(new Transaction(Recording, name, isolated, suppressRecording, null));
        }

        /// <summary>Makes a transaction made by the caller (a subclass, begun inside the current one) current.</summary>
        public static T Begin<T>(T transaction) where T : Transaction
        {
            return (T)Start(transaction);
        }

        internal static Transaction BeginIn(UndoRedoSession session, string name, bool isolated)
        {
            return Start(new Transaction(Recording, name, isolated, false, session));
        }

        internal static T BeginIn<T>(UndoRedoSession session, T transaction, bool isolated) where T : Transaction
        {
            transaction.Session = session;
            transaction.IsIsolated |= isolated;
            return (T)Start(transaction);
        }

        private static Transaction Start(Transaction transaction)
        {
            _current = transaction;
            return transaction;
        }

        /// <summary>Records a change made through <paramref name="setter"/> in the current transaction.</summary>
        public static void AddPropertyChange<T>(Action<T> setter, T oldValue, T newValue)
        {
            var transaction = Recording;
            if (transaction != null) transaction.AddEdit(new PropertyChangeEdit<T>(setter, oldValue, newValue));
        }

        /// <summary>Marks the current transaction as changed, though no edit was recorded.</summary>
        public static void MarkDirty()
        {
            var transaction = Recording;
            if (transaction != null) transaction._markedDirty = true;
        }

        /// <summary>Counts what the current transaction recorded so far as unchanged.</summary>
        public static void MarkClean()
        {
            var transaction = Recording;
            if (transaction == null) return;
            transaction._markedDirty = false;
            transaction._cleanCount = transaction.edits.Count;
        }

        public virtual void AddEdit(Edit edit)
        {
            if (edit == null) throw new ArgumentNullException("edit");
            if (IsFinished) throw new InvalidOperationException("The transaction is finished.");
            if (_suppressRecording) return;
            var last = edits.Count > 0 && currentIndex == edits.Count ? edits[edits.Count - 1] as MergableEdit : null;
            if (last != null && last.MergeWith(edit)) return;
            edits.Add(edit);
            currentIndex = edits.Count;
        }

        /// <summary>Ends this transaction keeping its edits: they go to the parent, or to the session's history.</summary>
        public void Commit()
        {
            if (IsFinished) throw new InvalidOperationException("The transaction is finished.");
            Finish();
            IsCommitted = true;
            if (edits.Count == 0) return;
            if (Parent != null && !Parent.IsFinished && !IsIsolated)
                Parent.AddEdit(this);
            else if (Session != null)
                Session.Push(this);
        }

        /// <summary>Ends this transaction and undoes its edits.</summary>
        public void Rollback()
        {
            if (IsFinished) throw new InvalidOperationException("The transaction is finished.");
            Finish();
            if (currentIndex > 0) Reverse();
        }

        /// <summary>Leaves this transaction: the one that was current before it is current again.</summary>
        public void Exit()
        {
            if (_current == this) _current = OpenPrevious();
        }

        /// <summary>Makes this open transaction current again after Exit.</summary>
        public void Enter()
        {
            if (IsFinished) throw new InvalidOperationException("The transaction is finished.");
            _current = this;
        }

        /// <summary>Rolls back a transaction that was not committed.</summary>
        public void Dispose()
        {
            if (!IsFinished) Rollback();
        }

        public sealed override Edit Reverse()
        {
            var outer = _reversed;
            _reversing++;
            _reversed = this;
            try
            {
                return ReverseCore();
            }
            finally
            {
                _reversed = outer;
                _reversing--;
            }
        }

        /// <summary>Undoes the applied edits newest first, or redoes them all oldest first.</summary>
        public virtual Edit ReverseCore()
        {
            currentIndex = Math.Min(currentIndex, edits.Count);
            if (currentIndex > 0)
            {
                for (var i = currentIndex - 1; i >= 0; i--)
                    edits[i] = edits[i].Reverse();
                currentIndex = 0;
            }
            else
            {
                for (var i = 0; i < edits.Count; i++)
                    edits[i] = edits[i].Reverse();
                currentIndex = edits.Count;
            }
            OnReversed();
            return this;
        }

        protected virtual void OnReversed()
        {
            var handler = Reversed;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        public override string ToString()
        {
            return Name ?? string.Empty;
        }

        private void Finish()
        {
            IsFinished = true;
            if (_current == this) _current = OpenPrevious();
        }

        private Transaction OpenPrevious()
        {
            var previous = _previous;
            while (previous != null && previous.IsFinished) previous = previous._previous;
            return previous;
        }

        private sealed class Scope : IDisposable
        {
            private Action _end;

            public Scope(Action end)
            {
                _end = end;
            }

            public void Dispose()
            {
                var end = _end;
                _end = null;
                if (end != null) end();
            }
        }
    }
}

/*
 * Enforces the order start, then any number of moves, then commit or abort, around abstract hooks
 * that subclasses implement. Commit or Abort ends a run so the instance can be started again.
 * Calls made out of that order throw InvalidOperationException.
 */
using System;
using ICSharpCode.WpfDesign;
using System.Windows;

namespace ChangeTransactions
{
    abstract class TransactionalOperation : OperationBase
    {
        bool initialized;

        public abstract int CurrentIndex { get; }

        public abstract Point GetPointAt (int segment);

        protected abstract void OnStart (int segment);
        protected abstract void OnMove (Vector delta);
        protected abstract void OnCommit ();
        protected abstract void OnAbort ();

        public void Start (int a)
        {
            if (initialized)
                throw new InvalidOperationException ("already started yet.");

            OnStart (a);
            // Set only after OnStart returns, so an OnStart that throws leaves the operation
            // unstarted and Start can be called again.
            initialized = true;
        }

        public void Move (Vector a)
        {
            if (!initialized)
                throw new InvalidOperationException ("not started yet.");

            OnMove (a);
        }

        public void Commit ()
        {
            if (!initialized)
                throw new InvalidOperationException ("not started yet.");

            OnCommit ();
            // Cleared only after OnCommit returns, so if OnCommit throws, the operation stays
            // started and Abort is still allowed.
            initialized = false;
        }

        public void Abort ()
        {
            if (!initialized)
                throw new InvalidOperationException ("not started yet.");

            OnAbort ();
            initialized = false;
        }
    }
}

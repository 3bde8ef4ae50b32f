/*
 * Groups reversible edits into one undo/redo unit and re-checks the rules of models registered
 * while it is current. ReverseCore flips every edit in place, so the same object serves as both
 * undo and redo. The static helpers reach it only through Transaction.Current, and AddEdit drops
 * edits while the current project is locating.
 */
using System.Windows;
using Csla.Core;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using Reversible;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace FenviDor.UndoRedo
{
    public class FsTransaction : Transaction
    {
       

        #region Fields

        protected readonly IList<IBusinessObject> AffectedModels = new List<IBusinessObject>();

        #endregion Fields

        #region Constructors

        public FsTransaction(Transaction parentTrans, string transName, bool isolated = false) : base(parentTrans, transName, isolated) { }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Reverses this Transaction and changes this Transaction
        /// to reflect the reverse, meaning it can undo or redo itself.
        /// </summary>
        public override Edit ReverseCore()
        {
            // currentIndex > 0 means the edits are applied, so the walk goes back from the last
            // one and later edits are undone first. For example, with 3 edits and index 3 it
            // reverses 2, 1, 0 and sets 0; the next call reverses 0, 1, 2 and sets 3.
            if (currentIndex > 0)
            {
                for (int i = currentIndex - 1; i >= 0; i--)
                {
                    if (i < edits.Count)
                    {
                        // Reverse each edit so it can undo/redo
                        edits[i] = edits[i]?.Reverse();
                    }
                }

                currentIndex = 0;
            }
            else
            {
                for (int i = 0; i < edits.Count; i++)
                {
                    // Reverse each edit so it can undo/redo
                    edits[i] = edits[i]?.Reverse();
                }

                currentIndex = edits.Count;
            }

            //Validate affected models

            try
            {
                // A model that does not implement ICheckRules throws InvalidCastException here.
                // That exception propagates, so the remaining models are not checked and
                // OnReversed is not raised.
                foreach (var obj in AffectedModels)
                {
                    ((ICheckRules)obj).CheckRules();
                }
            }
            catch(Exception ex)
            {
               throw ex;
            }
            finally
            {
                // Runs even on failure, so a later reversal of this transaction checks only models
                // registered after this point.
                AffectedModels.Clear();
            }

            OnReversed();

            return this;
        }

        #endregion Public Methods
        public override void AddEdit(Edit edit)
        {
            try
            {
                if (HmiServices.ProjectService.CurrentProject?.Services.LocatingService.IsLocating ?? false)
                    return;
                // Any exception from the service lookup or from base.AddEdit is swallowed, and the
                // caller gets no sign of it.
                base.AddEdit(edit);
            }
            catch { }
        }

        private void AddAffectedModelCore(IBusinessObject model)
        {
            {
                AffectedModels.Add(model);
            }
        }

        /// <summary>
        /// Does nothing when there is no current transaction or it is not an FsTransaction. There
        /// is no duplicate check, so a model added twice is checked twice.
        /// </summary>
        public static void AddAffectedModel(IBusinessObject model)
        {
            (Transaction.Current as FsTransaction)?.AddAffectedModelCore(model);
        }

        public static void RemoveAffectedModel(IBusinessObject model)
        {
            (Transaction.Current as FsTransaction)?.RemoveAffectedModelCore(model);
        }

        private void RemoveAffectedModelCore(IBusinessObject model)
        {
            if (AffectedModels.Any(t => t.Equals(model)))
            {
                AffectedModels.Remove(model);
            }
        }
    }
}

#region Namespace and Assemblies

using Csla.Core;
using Reversible;

#endregion

namespace FenviDor.UndoRedo
{
    /// <summary>
    /// Defines utilities for csla property changing undo-redo.
    /// </summary>
    public interface ICslaPropertyReverseSupport
    {
        /// <summary>
        /// Applies a recorded CSLA property edit in reverse; the owner must itself support property
        /// reversal.
        /// </summary>
        void ReverseProperty<TOwner, TProperty>(ReversibleCslaPropertyEdit<TOwner, TProperty> edit) where TOwner : class, ICslaPropertyReverseSupport;
    }
}

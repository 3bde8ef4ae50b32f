#region NameSpaces and Assemblies

using System.Collections.Generic;
using FenviDor.Reference;

#endregion

namespace FenviDor.Model
{
    /// <summary>
    /// This interface represents a component that has other
    /// arbitrary components which external users can analyze
    /// relations between these components.
    /// </summary>
    public interface IHasReferenceRelation
    {
        /// <summary>
        /// Lists the reference relations this component exposes, so callers can analyze links
        /// between project items.
        /// </summary>
        IEnumerable<ReferenceRelationInfo> GetReferenceRelations();
    }
}

#region Namespaces and Assemblies

using System;
using System.Collections;
using System.Collections.ObjectModel;

#endregion

namespace FenviDor.Reference
{
    /// <summary>
    /// Defines interface with read operations.
    /// </summary>
    public interface IReferenceReadable
    {
        /// <summary>
        /// ShouldValidateOnProjectLoading tells whether references of this type are checked when a
        /// project loads.
        /// </summary>
        string ReferenceType { get; }
        IEnumerable Keys { get; }
        bool ShouldValidateOnProjectLoading { get; }
        ReadOnlyObservableCollection<ReferenceInfo> GetReferences(Object key);
    }

    /// <summary>
    /// Defines interface with read operations.
    /// </summary>
    /// <typeparam name="T">Type of <see cref="IReferenceReadable.Keys"/>.</typeparam>
    public interface IReferenceReadable<T> : IReferenceReadable
    {
        /// <summary>
        /// Typed version of Keys; it hides the untyped version, which gives the same keys as an
        /// IEnumerable.
        /// </summary>
        new ReadOnlyObservableCollection<T> Keys { get; }
        ReadOnlyObservableCollection<ReferenceInfo> GetReferences(T key);
    }
}

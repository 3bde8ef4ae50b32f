#region Namespace and Assemblies

using System;
using System.ComponentModel;
using Torvoto.Annotations;
using FenviDor.Hmi.Project;
using FenviDor.Model;

#endregion

namespace FenviDor.Reference
{
    /// <summary>
    /// Defines a interface for object of being referenced.
    /// </summary>
    public interface IReferencable
        : INotifyPropertyChanged
    {
        /// <summary>
        /// Tell something the object is in referencing
        /// state or not.
        /// </summary>
        bool IsReferenced { get; }

        /// <summary>
        /// To see where's <see cref="IReferencable"/> in.
        /// <note>At this time, we cannot use <see cref="IHasParent"/> sometimes.</note>
        /// </summary>
        /// <exception cref="NotSupportedException">When you use
        /// this property in designer environment, you'll find
        /// it's always be null.</exception>
        [CanBeNull]
        IHmiProject ProjectContext { get; }

        /// <summary>
        /// Raised around changes in reference state; Referenced and UnReferencing carry
        /// ReferenceEventArgs, while the other two carry no arguments.
        /// </summary>
        event EventHandler Referencing;
        event EventHandler<ReferenceEventArgs> Referenced;
        event EventHandler<ReferenceEventArgs> UnReferencing;
        event EventHandler UnReferenced;
    }
}

#region Namespace and Assemblies

using Torvoto.Annotations;
using FenviDor.Hmi.Project;
using FenviDor.Model;

#endregion

namespace FenviDor.Reference
{
    /// <summary>
    /// Defines a interface for object which can hold
    /// a sequence of reference informations.
    /// </summary>
    public interface IReferenceAware
        : IReferencable
    {
        /// <summary>
        /// Enable the ability of referencing.
        /// </summary>
        void EnableReference([NotNull] IHmiProject projectContext);

        /// <summary>
        /// Disable the ability of referencing.
        /// </summary>
        void DisableReference();
    }
}

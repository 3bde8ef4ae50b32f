using FenviDor.Locating;

namespace FenviDor.Reference
{
    /// <summary>
    /// Provides a way of export key-display name mapping
    /// using in <see cref="IHmiProject"/>'s display-source mapping.
    /// </summary>
    public interface IReferenceKeyDisplayNameProvider
    {
        /// <summary>
        /// Maps a reference key to a display name and a location for the reference type named by
        /// ReferenceType.
        /// </summary>
        string ReferenceType { get; }
        string GetDisplayName(object key);
        ILocationDescriptor GetLocationDescriptor(object key);
    }
}

/*
 * Describes a location as a read-only string that raises property-change notifications.
 */
using System.ComponentModel;

namespace FenviDor.Locating
{
    public interface ILocationDescriptor
        : INotifyPropertyChanged
    {
        string Location { get; }
    }
}

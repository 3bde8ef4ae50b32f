/*
 * Min and max width and height limits for a component, with change notification through
 * INotifyPropertyChanged.
 */
using System.ComponentModel;

namespace FenviDor.Hmi.Components
{
    public interface IComponentSizeLimt : INotifyPropertyChanged
    {
        double MinWidth { get; }
        double MaxWidth { get; }
        double MinHeight { get; }
        double MaxHeight { get; }
    }
}

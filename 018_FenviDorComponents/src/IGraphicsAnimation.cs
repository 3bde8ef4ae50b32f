using System.ComponentModel;
using FenviDor.Hmi.Components;

namespace FenviDor.Components
{
    /// <summary>
    /// Animation settings that can be read and followed through property change notifications.
    /// </summary>
    public interface IGraphicsAnimation : IReadonlyGraphicsAnimation, INotifyPropertyChanged
    {
    }
}

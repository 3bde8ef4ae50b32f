using System;
using System.ComponentModel;
using System.Windows.Media;

namespace FenviDor.HMI.Window
{
    /// <summary>
    /// Hands out the visual of a window: the open designer's or one generated from the model.
    /// View changes are announced through PropertyChanged.
    /// </summary>
    public interface IWindowViewProvider : INotifyPropertyChanged, IDisposable
    {
        Visual View { get; }
    }
}

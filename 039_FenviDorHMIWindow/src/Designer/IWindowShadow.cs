using System;
using System.ComponentModel;
using System.Windows.Media;

namespace FenviDor.HMI.Window.Designer
{
    /// <summary>
    /// The live picture (shadow) of a window, shown behind another window in the designer.
    /// </summary>
    public interface IWindowShadow : INotifyPropertyChanged
    {
        Guid WindowId { get; }

        Visual Shadow { get; }
    }
}

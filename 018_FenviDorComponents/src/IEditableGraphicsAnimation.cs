/*
 * Adds setters for the enabled flag, direction, step and speed to the animation contracts, with
 * change notification for binding.
 */
using FenviDor.Hmi.Components;
using System.ComponentModel;

namespace FenviDor.Components
{
    public interface IEditableGraphicsAnimation : IGraphicsAnimation, IReadonlyGraphicsAnimation, INotifyPropertyChanged
    {
        bool IsUsedAnimation { get; set; }

        GraphicsAnimationDirectionType AnimationDirectionType { get; set; }

        int Step { get; set; }

        int Speed { get; set; }
    }
}

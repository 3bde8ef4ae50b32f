/*
 * A visual that also carries an outline and a fill. Both are marked NotNull, so every vector
 * exposes its line and fill settings.
 */
using System.ComponentModel;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Validation;

namespace FenviDor.Hmi.Graphic {
    [CheckTypePublic, CheckMemberPublic]
    public interface IVector:IVisual,INotifyPropertyChanged {
        [NotNull]
        ILine Line { get; }

        [NotNull]
        IFill Fill { get; }
    }
}

/*
 * An observable form of a status vector graphic. It re-declares Parent and Graphics with
 * observable types, and Graphics is a read-only ContinuousLinq collection.
 */
namespace FenviDor.Hmi.Graphic {
    using Torvoto.Annotations;
    using FenviDor.Validation;
    using ContinuousLinq;

    [CheckTypePublic, CheckMemberPublic]
    public interface IObservableStatusVectorGraphic : System.ComponentModel.INotifyPropertyChanged, IStatusVectorGraphic
    {
        [NotNull]
        IObservableVectorGraphic Parent { get; }

        [NotNull]
        ReadOnlyContinuousCollection<IVisual> Graphics { get; }
    }
}

/*
 * The observable form of a vector graphic. It re-declares Statuses as a read-only ContinuousLinq
 * collection of observable status graphics, marked NotNull.
 */
using System.ComponentModel;
using Torvoto.Annotations;
using FenviDor.Validation;
using ContinuousLinq;

namespace FenviDor.Hmi.Graphic {
    [CheckTypePublic, CheckMemberPublic]
    public interface IObservableVectorGraphic:INotifyPropertyChanged, IVectorGraphic {
        [NotNull]
        ReadOnlyContinuousCollection<IObservableStatusVectorGraphic> Statuses { get; }
    }
}

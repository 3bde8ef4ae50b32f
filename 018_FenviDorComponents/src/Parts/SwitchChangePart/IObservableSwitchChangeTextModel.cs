/*
 * Extends the switch-change text model with a collection of state infos and a GraphicsAnimation,
 * both marked never null.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    public interface IObservableSwitchChangeTextModel : ISwitchChangeTextModel
    {
        [NotNull]
        SwitchChangeStateInfoCollection SwitchChangeStateInfos { get; }
        [NotNull]
        new GraphicsAnimation GraphicsAnimation { get; }
    }
}

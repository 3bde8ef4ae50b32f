/*
 * Invalid-input notification: a Notify flag and its NotificationAddress.
 */
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty
{
    public interface IInvalidInput
    {
        bool Notify { get; }

        INewAddress NotificationAddress { get; }
    }
}

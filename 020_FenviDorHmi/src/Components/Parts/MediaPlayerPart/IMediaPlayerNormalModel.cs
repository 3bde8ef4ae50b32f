/*
 * Media player addresses for path and control, plus a status address that follows its UseStatus
 * flag.
 */
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.MediaPlayerPart {
    public interface IMediaPlayerNormalModel {
        INewAddress PathAddress { get; }
        INewAddress ControlAddress { get; }
        bool UseStatus { get; }
        INewAddress StatusAddress { get; }
    }
}

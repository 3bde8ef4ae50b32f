/*
 * Read-only settings for a word switch-change part: the text source, TextLibId, and an
 * IsErrorNotice flag paired with ErrorAddress.
 */
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.SwitchChangePart.Word
{
    public interface ISwitchChangeWordModel
    {
        #region Properties

        SwitchChangeTextSourceUsingType SwitchChangeTextSourceUsingType { get; }

        System.Guid TextLibId { get; }

        bool IsErrorNotice { get; }

        IWritableAddress ErrorAddress { get; }

        #endregion
    }
}

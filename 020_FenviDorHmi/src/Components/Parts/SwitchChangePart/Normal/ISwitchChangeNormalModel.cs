/*
 * Read-only settings for a switch-change part: its bit or word type, a flag telling whether read
 * and write addresses differ, and separate read and write addresses for word and bit.
 */
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.SwitchChangePart.Normal
{
    public interface ISwitchChangeNormalModel
    {
        #region Properties

        SwitchChangeType SwitchChangeType { get; }
        bool IsReadAndWriteAddressDifferent { get; }
        IWritableAddress ReadWordAddress { get; }
        IWritableAddress WriteWordAddress { get; }
        IWritableAddress ReadBitAddress { get; }
        IWritableAddress WriteBitAddress { get; }

        #endregion
    }
}

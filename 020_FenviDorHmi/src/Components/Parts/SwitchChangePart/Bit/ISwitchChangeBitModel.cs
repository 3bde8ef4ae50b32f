/*
 * Read-only pair for a bit variant: a SwitchChangeTextSourceUsingType choice and a TextLibId Guid.
 */
using System;

namespace FenviDor.Hmi.Components.Parts.SwitchChangePart.Bit
{
    public interface ISwitchChangeBitModel
    {
        #region Properties

        SwitchChangeTextSourceUsingType SwitchChangeTextSourceUsingType { get; }

        Guid TextLibId { get; }

        #endregion
    }
}

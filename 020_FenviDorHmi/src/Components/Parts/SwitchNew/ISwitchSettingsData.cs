/*
 * Top-level switch settings: a UseSwitch flag and a sequence of ISwitchAction items.
 */
using System.Collections.Generic;

namespace FenviDor.Hmi.Components.Parts.SwitchNew
{
    public interface ISwitchSettingsData
    {
        #region Properties

        bool UseSwitch { get; }

        IEnumerable<ISwitchAction> ActionList { get; }

        #endregion
    }
}

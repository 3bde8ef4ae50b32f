/*
 * Switch function settings: an enable flag and a sequence of action-list items. It parallels
 * ISwitchSettingsData in SwitchNew.
 */
using System.Collections.Generic;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions;

namespace FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty
{
    public interface ISwitchPropertyModel
    {
        bool SwitchFunctionIsEnabled { get; }

        IEnumerable<ISwitchActionListItemBaseModel> ActionList { get; }
    }
}

/*
 * Holds a switch's on/off flag and its child action list as registered CSLA properties, and
 * converts to and from a transfer object. The constructor keeps actions only when the switch is on
 * and the transfer object carries a list. SaveTo writes the list back when present and null
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew
{
    [Serializable]
    public class SwitchSettingsData : ReversableBusinessBase<SwitchSettingsData>, ISwitchSettingsData
    {
        public static readonly PropertyInfo<bool> UseSwitchProperty =
            RegisterProperty<bool>(c => c.UseSwitch);

        public bool UseSwitch
        {
            get { return GetProperty(UseSwitchProperty); }
            set { SetProperty(UseSwitchProperty, value); }
        }

        /// <summary>
        /// Registered as a child relationship, so CSLA treats the list as part of this object's
        /// state rather than as a plain reference.
        /// </summary>
        public static readonly PropertyInfo<SwitchActionDataList> ActionListProperty =
            RegisterProperty<SwitchActionDataList>(c => c.ActionList, RelationshipTypes.Child);

        [CanBeNull]
        public SwitchActionDataList ActionList
        {
            get { return GetProperty(ActionListProperty); }
            set { SetProperty(ActionListProperty, value); }
        }

        /// <summary>
        /// The explicit interface member exposes the list as a plain sequence of actions, which is
        /// what the checker and the location manager read.
        /// </summary>
        IEnumerable<ISwitchAction> ISwitchSettingsData.ActionList => ActionList;

        public SwitchSettingsData(SwitchSettingsDto dto)
        {
            UseSwitch = dto.UseSwitch;

            // A disabled switch drops any stored actions, so loading and then saving a disabled
            // switch gives a null ActionList.
            if (!dto.UseSwitch || dto.ActionList == null)
                return;

            ActionList = new SwitchActionDataList(dto.ActionList);
        }

        public SwitchSettingsDto SaveTo()
        {
            return new SwitchSettingsDto
            {
                UseSwitch = UseSwitch,
                ActionList = ActionList?.SaveTo().ToList()
            };
        }

        /// <summary>
        /// ActionList is effective only while UseSwitch is true; every other property defers to the
        /// base class.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == ActionListProperty)
                return UseSwitch;
            return base.IsPropertyEffective(property);
        }
    }
}

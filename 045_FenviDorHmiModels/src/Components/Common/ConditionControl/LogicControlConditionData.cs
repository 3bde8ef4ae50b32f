/*
 * Wraps a list of logic condition items as a single CSLA child and round-trips it through
 * LogicControlConditionDto. Both loading and saving are delegated entirely to
 * LogicConditionItemDataList, so item ordering and per-item rules live there. The interface view
 * hands out the same list typed as ILogicConditionItemData items.
 */
using System;
using System.Collections.Generic;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Common.Condition;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Reference;
using FenviDor.Validation;
using Newtonsoft.Json;

#pragma warning disable 1591

namespace FenviDor.Hmi.Models.Components.Common.ConditionControl
{
    [Serializable]
    public class LogicControlConditionData : ReversableBusinessBase<LogicControlConditionData>, ILogicControlConditionData
    {
        /// <summary>
        /// Registered as a child so CSLA tracks the list as part of this object. It is marked
        /// NotNull and is set in the only constructor.
        /// </summary>
        public static readonly PropertyInfo<LogicConditionItemDataList> LogicConditionItemsProperty = RegisterProperty<LogicConditionItemDataList>(c => c.LogicConditionItems,RelationshipTypes.Child);

        [NotNull]
        public LogicConditionItemDataList LogicConditionItems
        {
            get { return GetProperty(LogicConditionItemsProperty); }
            set { SetProperty(LogicConditionItemsProperty, value); }
        }

        /// <summary>
        /// Returns the list object itself, viewed through interface covariance; no copy is made.
        /// </summary>
        IEnumerable<ILogicConditionItemData> ILogicControlConditionData.LogicConditionItems
        {
            get { return LogicConditionItems; }
        }

        /// <summary>
        /// The only constructor, so every instance is created from a DTO.
        /// </summary>
        public LogicControlConditionData(LogicControlConditionDto dto)
        {
            using (BypassPropertyChecks)
            {
                // The list is rebuilt from the DTO's items inside BypassPropertyChecks, so loading
                // does not run property checks.
                LogicConditionItems = new LogicConditionItemDataList(dto.LogicConditionItems);
            }
        }

        public LogicControlConditionDto SaveTo()
        {
            return new LogicControlConditionDto
                       {
                           LogicConditionItems = LogicConditionItems.SaveTo(),
                       };
        }
    }
}

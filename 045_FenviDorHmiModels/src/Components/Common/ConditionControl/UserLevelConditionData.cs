/*
 * Holds an optional minimum user level as a nullable int and copies it unchanged to and from
 * UserLevelConditionDto. New instances start with no level.
 */
using System;
using Csla;
using FenviDor.Components.Common.Condition;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Common;

#pragma warning disable 1591

namespace FenviDor.Hmi.Models.Components.Common.ConditionControl
{
    [Serializable]
    public class UserLevelConditionData : ReversableBusinessBase<UserLevelConditionData>, IUserLevelConditionData
    {
        public static readonly PropertyInfo<int?> MinLevelProperty = RegisterProperty<int?>(c => c.MinLevel);

        public int? MinLevel
        {
            get { return GetProperty(MinLevelProperty); }
            set { SetProperty(MinLevelProperty, value); }
        }

        /// <summary>
        /// Explicitly sets MinLevel to null under BypassPropertyChecks, so a new instance has no
        /// level.
        /// </summary>
        public UserLevelConditionData()
        {
            using (BypassPropertyChecks)
            {
                MinLevel = null;
            }
        }

        public UserLevelConditionData(UserLevelConditionDto dto)
        {
            using (BypassPropertyChecks)
            {
                // Copied as-is, null included; no range is enforced here.
                MinLevel = dto.MinLevel;
            }
        }

        /// <summary>
        /// Writes MinLevel back unchanged, so a null level stays null in the DTO.
        /// </summary>
        public UserLevelConditionDto SaveTo()
        {
            return new UserLevelConditionDto
                       {
                           MinLevel = MinLevel
                       };
        }
    }
}

/*
 * Holds an optional permission identifier as a nullable int and copies it unchanged to and from
 * UserPermissionConditionDto. New instances start with no identifier.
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
    public class UserPermissionConditionData : ReversableBusinessBase<UserPermissionConditionData>, IUserPermissionConditionData
    {
        public static readonly PropertyInfo<int?> PermissionIdProperty = RegisterProperty<int?>(c => c.PermissionId);

        public int? PermissionId
        {
            get { return GetProperty(PermissionIdProperty); }
            set { SetProperty(PermissionIdProperty, value); }
        }

        /// <summary>
        /// Explicitly sets PermissionId to null under BypassPropertyChecks, so a new instance has
        /// no permission.
        /// </summary>
        public UserPermissionConditionData()
        {
            using (BypassPropertyChecks)
            {
                PermissionId = null;
            }
        }

        public UserPermissionConditionData(UserPermissionConditionDto dto)
        {
            using (BypassPropertyChecks)
            {
                // Copied as-is, null included; the identifier is not checked against anything
                // here.
                PermissionId = dto.PermissionId;
            }
        }

        /// <summary>
        /// Writes PermissionId back unchanged, so a null identifier stays null in the DTO.
        /// </summary>
        public UserPermissionConditionDto SaveTo()
        {
            return new UserPermissionConditionDto
                       {
                           PermissionId = PermissionId
                       };
        }
    }
}

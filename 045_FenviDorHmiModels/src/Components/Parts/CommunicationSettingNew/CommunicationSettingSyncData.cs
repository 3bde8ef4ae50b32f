/*
 * Converts a legacy communication-setting visibility DTO into the newer CommunicationSettingDto,
 * whose ConditionControl says when the setting is effective. An always-visible setting becomes
 * always effective. Any other becomes condition-based, with flags copied for logic, user-level and
 * user-permission control, and a sub-condition built for each flag that is set. User levels and
 * permissions are kept only if the open project's services confirm they exist, and each legacy
 * logic entry becomes one logic item. The input DTO is only read, and each call returns a new DTO.
 */
using FenviDor.Components.Common.Condition;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.CommunicationSetting;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;


namespace FenviDor.Hmi.Models.Components.Parts.CommunicationSettingNew
{
    public class CommunicationSettingSyncData
    {
        public static CommunicationSettingDto SyncCommunicationSettings(CommunicationSettingInfoDto communicationSettingDto)
        {
            // With no open project the services are null. The user-level and user-permission
            // conditions are then still created, but their level and permission id are not set.
            FsServiceContainer services = HmiServices.ProjectService.CurrentProject?.Services;
            CommunicationSettingInfoDto communicationInfo = communicationSettingDto;
            // ConditionControl is created up front, so both return paths hand back a DTO with a
            // non-null control.
            CommunicationSettingDto characteristicInfo = new CommunicationSettingDto()
            {
                ConditionControl = new ConditionControlDto()
            };
            ConditionControlDto conditionControlInfo = characteristicInfo.ConditionControl;

            // A legacy always-visible setting maps to an always-effective control with no
            // EffectiveCondition at all. Only the other visibility types go on to build
            // conditions.
            if (communicationInfo.VisibilityType == VisibilityTypeDto.Always)
            {
                conditionControlInfo.EffectiveType = EffectiveTypeDto.Always;
                return characteristicInfo;
            }

            conditionControlInfo.EffectiveType = EffectiveTypeDto.Condition;
            // From here on VisibilityInfo must be non-null. Its three flags are copied as they
            // stand, and each flag that is set gets its matching condition below.
            conditionControlInfo.EffectiveCondition = new EffectiveConditionDto()
            {
                IsLogicControl = communicationInfo.VisibilityInfo.IsControlLogic,
                IsUserLevel = communicationInfo.VisibilityInfo.IsControlUserLevel,
                IsUserPermission = communicationInfo.VisibilityInfo.IsControlUserPermission
            };


            if (communicationInfo.VisibilityInfo.IsControlUserLevel)
            {
                conditionControlInfo.EffectiveCondition.UserLevelCondition = new UserLevelConditionDto();
                UserLevelConditionDto userLevelCondition = conditionControlInfo.EffectiveCondition.UserLevelCondition;
                if (services != null)
                {
                    SyncUserLevelControl(userLevelCondition, communicationInfo.VisibilityInfo.MinEnableLevel,
                        services.UserLevelService);
                }
            }
            if (communicationInfo.VisibilityInfo.IsControlUserPermission)
            {
                conditionControlInfo.EffectiveCondition.UserPermissionCondition =
                    new UserPermissionConditionDto();
                UserPermissionConditionDto userPermissionCondition =
                    conditionControlInfo.EffectiveCondition.UserPermissionCondition;
                if (services != null)
                {
                    SyncUserPermissionControl(userPermissionCondition, communicationInfo.VisibilityInfo.SelectedPermission,
                        services.UserPermissionService);
                }
            }

            if (communicationInfo.VisibilityInfo.IsControlLogic)
            {
                // The item list starts empty and is filled in the order of ConditionCollection, so
                // the relation read from each entry applies in the same sequence.
                conditionControlInfo.EffectiveCondition.LogicControlCondition = new LogicControlConditionDto()
                {
                    LogicConditionItems = new System.Collections.Generic.List<LogicConditionItemDto>()
                };
                SyncLogicControl(conditionControlInfo.EffectiveCondition.LogicControlCondition,
                    communicationInfo.VisibilityInfo.ConditionCollection);
            }
            return characteristicInfo;
        }

        /// <summary>
        /// A level the service does not know is stored as null rather than carried over. For
        /// example, a MinEnableLevel of 5 with no level 5 defined gives a MinLevel of null.
        /// </summary>
        private static void SyncUserLevelControl(UserLevelConditionDto userLevel, int minLevel, IUserLevelService userLevelService)
        {
            if (userLevelService.IsUserLevelExists(minLevel))
            {
                userLevel.MinLevel = minLevel;
            }
            else
            {
                userLevel.MinLevel = null;
            }

        }

        /// <summary>
        /// Permissions follow the same rule: an unknown permission id becomes null.
        /// </summary>
        private static void SyncUserPermissionControl(UserPermissionConditionDto userPermission, int selectedPermission, IUserPermissionService userPermissionService)
        {
            if (userPermissionService.IsUserPermissionExists(selectedPermission))
            {
                userPermission.PermissionId = selectedPermission;
            }
            else
            {
                userPermission.PermissionId = null;
            }
        }

        private static void SyncLogicControl(LogicControlConditionDto logic, System.Collections.Generic.IEnumerable<GraphicsVisibilityConditionInfoDto> visibilityInfoConditionCollection)
        {
            // Each legacy condition produces exactly one item. An empty collection leaves
            // LogicConditionItems empty but still present.
            foreach (GraphicsVisibilityConditionInfoDto visibilityConditionInfoDto in visibilityInfoConditionCollection)
            {
                LogicConditionItemDto newLogicItem = new LogicConditionItemDto();
                SyncLogicRelation(visibilityConditionInfoDto, newLogicItem);
                // Only Bit selects the bit branch. Every other ConditionModel value is treated as
                // a word condition and reads WordAddressInfo and ConditionValue.
                if (visibilityConditionInfoDto.ConditionModel == AddressTypeDto.Bit)
                {
                    SyncBitConditonLogic(newLogicItem, visibilityConditionInfoDto.BitAddressInfo, visibilityConditionInfoDto.IsConditionOn);
                }
                else
                {
                    SyncWordCondtionLogic(newLogicItem, visibilityConditionInfoDto.WordAddressInfo, visibilityConditionInfoDto.ConditionValue);
                }
                logic.LogicConditionItems.Add(newLogicItem);
            }
        }

        private static void SyncLogicRelation(GraphicsVisibilityConditionInfoDto visibilityConditionInfoDto, LogicConditionItemDto item)
        {
            // A null LogicType marks the first item in the chain and becomes
            // RelationshipTypeDto.None.
            if (visibilityConditionInfoDto.LogicType == null)
            {
                item.LogicRelation = RelationshipTypeDto.None;
                return;
            }

            if (visibilityConditionInfoDto.LogicType == LogicTypeDto.AND)
            {
                item.LogicRelation = RelationshipTypeDto.AND;
                return;
            }

            // A LogicType other than null, AND or OR leaves LogicRelation at its default value.
            if (visibilityConditionInfoDto.LogicType == LogicTypeDto.OR)
            {
                item.LogicRelation = RelationshipTypeDto.OR;
            }
        }

        private static void SyncBitConditonLogic(LogicConditionItemDto item, AddressInfoDto bitAddressInfo, bool isConditionOn)
        {
            // A bit condition tests the bit's status: an IsConditionOn of true gives On and false
            // gives Off. The address is converted with ToNewAddress.
            item.LogicCondition = LogicConditionTypeDto.Bit;
            item.BitLogic = new BitLogicConditionDto()
            {
                BitStatus = isConditionOn ? BitStatusTypeDto.On : BitStatusTypeDto.Off,
                Address = bitAddressInfo.ToNewAddress()
            };
        }

        private static void SyncWordCondtionLogic(LogicConditionItemDto item, AddressInfoDto wordAddressInfo,
            WordConditionInfoDto conditionValue)
        {
            // A word condition pairs the converted address with the word comparison converted from
            // the legacy ConditionValue.
            item.LogicCondition = LogicConditionTypeDto.Word;
            item.WordLogic = new WordLogicConditionDto()
            {
                Address = wordAddressInfo.ToNewAddress(),
                WordCondition = conditionValue.ToWordConditionDto()
            };
        }
    }
}

/*
 * Turns a graphics visibility setting into a ConditionControlDto. The condition type string picks
 * between an "Always" result and a condition result. For a condition result, each enabled part
 * (user level, user permission, logic) gets its own sub-condition. User level and permission
 * values are checked against the current project's services, and logic items are built one per
 * visibility condition entry. The current project is read once at the start, so every sub-step
 * works against the same service container.
 */
using System;
using System.Collections.Generic;
using FenviDor.Components;
using FenviDor.Components.Common.Condition;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Models.ToDataDto
{
    /// <summary>
    /// 条件控制设置转换
    /// </summary>
    public class ToConditionControlDataDto
    {
        /// <summary>
        /// conditionType is compared by name only. From the control settings converter it is an
        /// enum name produced by ToString.
        /// </summary>
        public static ConditionControlDto Converter(GraphicsVisibilityInfoDto graphicsVisibilityDto,string conditionType)
        {
            // This is null when no project is open. The level and permission conditions are then
            // still created, but their values are never filled in.
            FsServiceContainer serviceContainer = HmiServices.ProjectService.CurrentProject?.Services;
            ConditionControlDto conditionControl=new ConditionControlDto();
            // The match ignores case, so "always" and "ALWAYS" both count. Any other string,
            // including an empty one, takes the condition branch. A null string throws here.
            bool isAlways = conditionType.Equals("Always", StringComparison.InvariantCultureIgnoreCase);
            if (isAlways)
            {
                conditionControl.EffectiveType = EffectiveTypeDto.Always;
            }
            else
            {
                conditionControl.EffectiveType = EffectiveTypeDto.Condition;
                conditionControl.EffectiveCondition = new EffectiveConditionDto
                {
                    IsLogicControl = graphicsVisibilityDto.IsControlLogic,
                    IsUserLevel = graphicsVisibilityDto.IsControlUserLevel,
                    IsUserPermission = graphicsVisibilityDto.IsControlUserPermission,
                };

                // The sub-condition object exists whenever the flag is set, even with no service
                // container. Readers therefore see a present but unfilled condition rather than a
                // missing one.
                if (graphicsVisibilityDto.IsControlUserLevel)
                {
                    conditionControl.EffectiveCondition.UserLevelCondition= new UserLevelConditionDto();
                    UserLevelConditionDto userLevelCondition= conditionControl.EffectiveCondition.UserLevelCondition;
                    if (serviceContainer != null)
                    {
                        SyncUserLevelControl(userLevelCondition, graphicsVisibilityDto.MinEnableLevel, serviceContainer.UserLevelService);
                    }
                }
                // This mirrors the user-level branch. The stored id depends on the permission
                // service confirming that the selected permission exists.
                if (graphicsVisibilityDto.IsControlUserPermission)
                {
                    conditionControl.EffectiveCondition.UserPermissionCondition= new UserPermissionConditionDto();

                    UserPermissionConditionDto userLevelCondition = conditionControl.EffectiveCondition.UserPermissionCondition;
                    if (serviceContainer != null)
                    {
                        SyncUserPermissionControl(userLevelCondition, graphicsVisibilityDto.SelectedPermission, serviceContainer.UserPermissionService);
                    }
                }

                // The item list is created before filling, so an empty ConditionCollection still
                // yields an empty list rather than null.
                if (graphicsVisibilityDto.IsControlLogic)
                {
                    conditionControl.EffectiveCondition.LogicControlCondition=new LogicControlConditionDto{LogicConditionItems=new List<LogicConditionItemDto>()};
                    SyncLogicControl(conditionControl.EffectiveCondition.LogicControlCondition,graphicsVisibilityDto.ConditionCollection);
                }
                            
            }
            return conditionControl;
        }

        /// <summary>
        /// Items are appended in the order the collection yields them. Each item carries its own
        /// relation to the items around it, so that order is kept as the evaluation sequence.
        /// </summary>
        private static void SyncLogicControl(LogicControlConditionDto logic ,IEnumerable<GraphicsVisibilityConditionInfoDto> visibilityInfoConditionCollection)
        {
            foreach (var visibilityConditionInfoDto in visibilityInfoConditionCollection)
            {
                var item=new LogicConditionItemDto();
                SyncLogicRelation(visibilityConditionInfoDto,item);
                // Only Bit is tested. Every other address type is treated as a word condition and
                // reads WordAddressInfo and ConditionValue.
                if (visibilityConditionInfoDto.ConditionModel == AddressTypeDto.Bit)
                {
                    SyncBitConditonLogic(item, visibilityConditionInfoDto.BitAddressInfo, visibilityConditionInfoDto.IsConditionOn);
                }
                else
                {
                    SyncWordCondtionLogic(item, visibilityConditionInfoDto.WordAddressInfo,visibilityConditionInfoDto.ConditionValue);
                }

                logic.LogicConditionItems.Add(item);
            }
        }

        private static void SyncWordCondtionLogic(LogicConditionItemDto item, AddressInfoDto wordAddressInfo, WordConditionInfoDto conditionValue)
        {
            item.LogicCondition = LogicConditionTypeDto.Word;
            item.WordLogic= new WordLogicConditionDto{Address = wordAddressInfo.ToNewAddress(),WordCondition= conditionValue.ToWordConditionDto()};
        }

        private static void SyncBitConditonLogic(LogicConditionItemDto item, AddressInfoDto bitAddressInfo,bool isConditionOn)
        {
            item.LogicCondition = LogicConditionTypeDto.Bit;
            item.BitLogic= new BitLogicConditionDto{BitStatus=isConditionOn?BitStatusTypeDto.On:BitStatusTypeDto.Off,Address= bitAddressInfo.ToNewAddress()};
        }

        private static void SyncLogicRelation(GraphicsVisibilityConditionInfoDto visibilityConditionInfoDto, LogicConditionItemDto item)
        {
            // Only null, AND and OR are mapped. A null LogicType becomes None. Any other value
            // leaves LogicRelation at the item's default.
            if (visibilityConditionInfoDto.LogicType == null) item.LogicRelation = RelationshipTypeDto.None;
            else if (visibilityConditionInfoDto.LogicType == LogicTypeDto.AND) item.LogicRelation = RelationshipTypeDto.AND;
            else if (visibilityConditionInfoDto.LogicType == LogicTypeDto.OR) item.LogicRelation = RelationshipTypeDto.OR;
        }

        private static void SyncUserPermissionControl(UserPermissionConditionDto userPermission, int selectedPermission, FenviDor.Hmi.Configurations.IUserPermissionService userPermissionService)
        {
            // An id that the service does not know is stored as null instead of being kept. A
            // permission removed from the project therefore yields no permission id.
            bool exist = userPermissionService.IsUserPermissionExists(selectedPermission);
            if (exist)
            {
                userPermission.PermissionId = selectedPermission;
            }
            else
            {
                userPermission.PermissionId = null;
            }
                            
        }

        private static void SyncUserLevelControl(UserLevelConditionDto userLevel,int minLevel,FenviDor.Hmi.Configurations.IUserLevelService userLevelService)
        {

            // Same rule as for permissions: a level the service does not report as existing is
            // written as a null MinLevel.
            bool exist =userLevelService.IsUserLevelExists(minLevel);

            if (exist)
            {
                userLevel.MinLevel = minLevel;
            }
            else
            {
                userLevel.MinLevel = null;
            }
        }
    }
}

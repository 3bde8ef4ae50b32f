/*
 * Builds a CondCtrl from a GraphicsVisibilityModel or from an EffectiveConditionData, checking
 * conditions in the same order for both. A user-level condition sets flag bit 256 and _grade. A
 * permission condition sets flag bit 512 and one bit of _auth. A logic condition fills _logic
 * through ConditionConverter. Any condition that is not enabled leaves its fields at the defaults
 * of a new CondCtrl.
 */
using ConditionConversion;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using System;

namespace App.Visibility
{
    internal static class ConditionBuilder
    {
        #region メソッド

        /// <summary>
        /// GraphicsVisibilityModelの条件をCondCtrlに適用
        /// </summary>
        /// <param name="graphicsVisibilityModel"></param>
        /// <param name="typeStamps"></param>
        /// <param name="refrences"></param>
        /// <param name="FloatIdents"></param>
        /// <param name="DoubleIdents"></param>
        /// <returns></returns>
        public static CondCtrl BuildVisibilityCondition(
            this GraphicsVisibilityModel graphicsVisibilityModel,
            object typeStamps,
            object refrences,
            object FloatIdents,
            object DoubleIdents,
            object StringIdents)
        {
            CondCtrl condCtrl = new CondCtrl();

            if (graphicsVisibilityModel.IsControlUserLevel)
            {
                // Bit 8 (value 256) records that a user-level check applies. Other flag bits are
                // kept because of the OR.
                condCtrl._flag |= 256;
                // Convert.ToUInt16 throws OverflowException for values outside 0 to 65535.
                condCtrl._grade = Convert.ToUInt16(graphicsVisibilityModel.MinEnableLevel);
            }

            if (graphicsVisibilityModel.IsControlUserPermission)
            {
                condCtrl._flag |= 512;
                // Permission ids are one-based: SelectedPermission 1 sets bit 0 (value 1), and 3
                // sets bit 2 (value 4). A uint shift uses only the low five bits of its count, so
                // 0 gives a count of -1, which acts as 31.
                condCtrl._auth |= ((uint)1) << (graphicsVisibilityModel.SelectedPermission - 1);
            }

            if (graphicsVisibilityModel.IsControlLogic)
            {
                condCtrl._logic = ConditionConverter.ToCondLogicTable(
                    graphicsVisibilityModel.ConditionCollection,
                    typeStamps,
                    refrences,
                    FloatIdents,
                    DoubleIdents,
                    StringIdents);
            }

            return condCtrl;
        }

        /// <summary>
        /// EffectiveConditionDataの条件をCondCtrlに適用
        /// </summary>
        /// <param name="effectiveConditionData"></param>
        /// <param name="typeStamps"></param>
        /// <param name="refrences"></param>
        /// <param name="floatIdents"></param>
        /// <param name="doubleIdents"></param>
        /// <returns></returns>
        public static CondCtrl BuildEffectiveCondition(
            this EffectiveConditionData effectiveConditionData,
            object typeStamps,
            object refrences,
            object floatIdents,
            object doubleIdents,
            object StringIdents)
        {
            var condCtrl = new CondCtrl();
            if (effectiveConditionData.IsUserLevel)
            {
                condCtrl._flag |= 256;
                // If UserLevelCondition is null, the nullable result converts to 0. The grade is
                // then 0 while flag 256 stays set.
                condCtrl._grade = Convert.ToUInt16(effectiveConditionData.UserLevelCondition?.MinLevel);
            }

            if (effectiveConditionData.IsUserPermission)
            {
                condCtrl._flag |= 512;
                // A null UserPermissionCondition makes the shift null, and ?? 0 adds no bit,
                // though flag 512 is still set. PermissionId 2 sets bit 1 (value 2).
                condCtrl._auth |= (((uint)1) << (effectiveConditionData.UserPermissionCondition?.PermissionId - 1)) ?? 0;
            }

            if (effectiveConditionData.IsLogicControl)
            {
                // Even with IsLogicControl true, a missing LogicControlCondition leaves _logic
                // null. This path uses ToLogicConditionTable, while the visibility path uses
                // ToCondLogicTable.
                condCtrl._logic = effectiveConditionData.LogicControlCondition == null
                    ? null
                    : ConditionConverter.ToLogicConditionTable(
                        effectiveConditionData.LogicControlCondition.LogicConditionItems,
                        typeStamps,
                        refrences,
                        floatIdents,
                        doubleIdents,
                        StringIdents);
            }

            return condCtrl;
        }

        #endregion メソッド
    }
}

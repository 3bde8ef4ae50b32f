/*
 * Turns a visibility model or an effective-condition model into a CondCtrl. Bit 8 of _flag marks a
 * minimum user level held in _grade, and bit 9 marks a required permission held as one bit of
 * _auth. The logic table comes from ConditionFactory, which receives the five context arguments
 * unchanged.
 */
using System;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;

namespace CondBuilderHub
{
    internal static class ConditionControlBuilder
    {
        public static CondCtrl BuildVisibilityCondition(this object model, object s, object g, object n, object p, object q)
        {
            var m = (GraphicsVisibilityModel) model;
            var cc = new CondCtrl();
            // 权限等级
            if (m.IsControlUserLevel)
            {
                cc._flag |= (1 << 8);
                cc._grade = Convert.ToUInt16(m.MinEnableLevel);
            }

            if (m.IsControlUserPermission)
            {
                cc._flag |= (1 << 9);
                // Permission ids are one-based: id 1 sets bit 0, and id 3 sets bit 2 (value 4).
                cc._auth |= (uint) 1 << (m.SelectedPermission - 1);
            }

            if (m.IsControlLogic)
                cc._logic = ConditionFactory.ConditionLogicExtensions.ToCondLogicOffsTab(m.ConditionCollection, s, g, n, p, q);

            return cc;
        }

        public static CondCtrl BuildPermissionCondition(this object model, object s, object g, object n, object p, object q)
        {
            var e = (EffectiveConditionData) model;
            var cc = new CondCtrl();

            // 权限等级
            if (e.IsUserLevel)
            {
                cc._flag |= (1 << 8);
                // A missing UserLevelCondition yields grade 0 while bit 8 stays set.
                cc._grade = Convert.ToUInt16(e.UserLevelCondition?.MinLevel ?? default(int));
            }

            if (e.IsUserPermission)
            {
                cc._flag |= (1 << 9);
                // The shift is lifted over int?, so a null condition gives null. That falls back
                // to 0 and leaves _auth unchanged, though bit 9 is still set.
                cc._auth |= ((uint) 1 << (e.UserPermissionCondition?.PermissionId - 1)) ?? default(uint);
            }

            if (e.IsLogicControl)
            {
                var lc = e.LogicControlCondition;
                // With logic control on but no condition object, _logic stays null.
                cc._logic = lc == null
                    ? null
                    : ConditionFactory.ConditionLogicExtensions.ToCondLogicOffsTabFromItems(lc.LogicConditionItems, s, g, n, p, q);
            }

            return cc;
        }
    }
}

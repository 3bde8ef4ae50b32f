/*
 * Turns a sequence of condition settings into one CondLogicOffsTab by building one reference per
 * element through ConditionLogicBuilder. The five context objects are passed unchanged to every
 * build call. The two methods differ only in the element type and the builder method they call.
 */
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using System.Collections.Generic;

namespace ConditionFactory
{
    static class ConditionLogicExtensions
    {
        public static CondLogicOffsTab ToCondLogicOffsTab(this IEnumerable<GraphicsConditionSettingModel> models, object bsos, object graphicSetModel, object varDeviceInfoForBits, object macroCondSet, object attrPositionResFlag)
        {
            var offsTab = new CondLogicOffsTab();
            foreach (var item in models)
            {
                // Entries are added in enumeration order, and an empty sequence returns a table to
                // which nothing was added.
                offsTab.References.Add(ConditionLogic.ConditionLogicBuilder.BuildGraphicsCondition(item, bsos, graphicSetModel, varDeviceInfoForBits, macroCondSet, attrPositionResFlag));
            }
            return offsTab;
        }

        public static CondLogicOffsTab ToCondLogicOffsTabFromItems(this IEnumerable<LogicConditionItemData> models, object bsos, object graphicSetModel, object varDeviceInfoForBits, object macroCondSet, object attrPositionResFlag)
        {
            var offsTab = new CondLogicOffsTab();
            foreach (var item in models)
            {
                offsTab.References.Add(ConditionLogic.ConditionLogicBuilder.BuildLogicCondition(item, bsos, graphicSetModel, varDeviceInfoForBits, macroCondSet, attrPositionResFlag));
            }
            return offsTab;
        }
    }
}

/*
 * Converts a sequence of graphics condition settings, or of logic condition items, into a new
 * HvZgUMyhH3Ut1i9sw4W.ConditionList with one converted entry per input, in input order.
 * ApTsx5Jy5n2q8ftiOep.ConditionEvaluator builds each entry and receives the four extra arguments
 * unchanged.
 */
namespace ConditionConversion {
    using FenviDor.Hmi.Models;
    using FenviDor.Hmi.Models.Components.Common.ConditionControl;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    
    
    internal static class ConditionListExtensions {
        
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static HvZgUMyhH3Ut1i9sw4W.ConditionList ToConditionList(this IEnumerable<GraphicsConditionSettingModel> settings, 
                object arg1, 
                object arg2, 
                object arg3, 
                object arg4) {
            HvZgUMyhH3Ut1i9sw4W.ConditionList list = new HvZgUMyhH3Ut1i9sw4W.ConditionList();
            // An empty sequence yields an empty list. A null sequence throws as soon as the
            // foreach starts, before any list is returned.
            foreach (GraphicsConditionSettingModel setting in settings) {
                list.GetItems().Add(ApTsx5Jy5n2q8ftiOep.ConditionEvaluator.FromSetting(setting, arg1, arg2, arg3, arg4));
            }
            return list;
        }
        
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static HvZgUMyhH3Ut1i9sw4W.ConditionList ToLogicConditionList(this IEnumerable<LogicConditionItemData> items, 
                object arg1, 
                object arg2, 
                object arg3, 
                object arg4) {
            HvZgUMyhH3Ut1i9sw4W.ConditionList list = new HvZgUMyhH3Ut1i9sw4W.ConditionList();
            // This is the same loop as ToConditionList, except that each item goes through
            // FromLogicItem instead of FromSetting.
            foreach (LogicConditionItemData item in items) {
                list.GetItems().Add(ApTsx5Jy5n2q8ftiOep.ConditionEvaluator.FromLogicItem(item, arg1, arg2, arg3, arg4));
            }
            return list;
        }
    }
}

/*
 * Turns a sequence of graphics condition settings or logic condition items into a
 * CondLogicOffsTab. Each element is compiled through ConditionCompiler, and the results are added
 * to the table's References in input order.
 */
using ConditionLogic;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using System.Collections.Generic;

namespace ConditionConversion
{
    internal static class ConditionConverter
    {
        /// <summary>
        /// The five trailing arguments are passed unchanged to every BuildGraphicsCondition call.
        /// An empty sequence gives an empty table.
        /// </summary>
        public static CondLogicOffsTab ToCondLogicTable(this IEnumerable<GraphicsConditionSettingModel> a, object b, object c, object f, object g, object i)
        {
            CondLogicOffsTab aa = new CondLogicOffsTab();
            foreach (var aaa in a)
            {
                aa.References.Add(ConditionCompiler.BuildGraphicsCondition(aaa, b, c, f, g, i));
            }
            return aa;
        }

        /// <summary>
        /// Works like ToCondLogicTable, except that each item goes through BuildLogicCondition.
        /// </summary>
        public static CondLogicOffsTab ToLogicConditionTable(this IEnumerable<LogicConditionItemData> a, object b, object c, object f, object g, object i)
        {
            CondLogicOffsTab aa = new CondLogicOffsTab();
            foreach (var aaa in a)
            {
                aa.References.Add(ConditionCompiler.BuildLogicCondition(aaa, b, c, f, g, i));
            }
            return aa;
        }
    }
}

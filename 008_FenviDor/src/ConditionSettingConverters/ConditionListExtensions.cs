/*
 * Turns a sequence of graphics condition settings or logic condition items into a new
 * t0skY2fNgClceRnEs4k. It builds one entry per element through GraphicsConditionBuilder and passes
 * the four untyped arguments on unchanged.
 */
using System.Collections.Generic;
using ConditionValues;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;

namespace ConditionSettingConverters {
    internal static class ConditionListExtensions {
        public static D0Er8JfEvC3jHf4VsQG.t0skY2fNgClceRnEs4k ToConditionList(
            this IEnumerable<GraphicsConditionSettingModel> settings, object argument1,
            object argument2, object argument3, object argument4) {
            var result = new D0Er8JfEvC3jHf4VsQG.t0skY2fNgClceRnEs4k();
            // An empty sequence gives an empty result rather than null, while a null sequence
            // throws as soon as foreach starts enumerating.
            foreach (var setting in settings) {
                result.G55MD1llEB().Add(GraphicsConditionBuilder.BuildConditionData(setting, argument1, argument2, argument3, argument4));
            }

            return result;
        }

        public static D0Er8JfEvC3jHf4VsQG.t0skY2fNgClceRnEs4k ToLogicConditionList(
            this IEnumerable<LogicConditionItemData> items,
            object argument1,
            object argument2,
            object argument3,
            object argument4) {
            var result = new D0Er8JfEvC3jHf4VsQG.t0skY2fNgClceRnEs4k();
            // This is the same loop as ToConditionList, but each item goes through
            // BuildLogicConditionData, and entries are added in enumeration order.
            foreach (var item in items) {
                result.G55MD1llEB().Add(GraphicsConditionBuilder.BuildLogicConditionData(item, argument1, argument2, argument3, argument4));
            }

            return result;
        }
    }
}

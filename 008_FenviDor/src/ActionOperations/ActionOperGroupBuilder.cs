/*
 * Turns an extended-property action model into an operation group by asking OperationFactory for
 * one operation per enabled action kind and appending each to the group's reference table. The
 * action flags are independent, so a single action can yield several operations.
 */
using System;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Build;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using Operations;
using WindowLookups;

namespace ActionOperations
{
    static class ActionOperGroupBuilder
    {
        /// <summary>
        /// The cast is unchecked, so any model that is not an ExtendedPropertyActionModel fails
        /// with InvalidCastException before any operation is built.
        /// </summary>
        public static OperGrps BuildActionOperGroups(this object actionModel, object registerLibService, [NotNull] IWindowLookup windowService, object variables, object dataToString, object dateTimeToString, object idToString)
        {
            OperGrps opg = null;

            // Both services are required up front, even when no bit, word or popup action is
            // enabled.
            if (registerLibService == null) throw new ArgumentNullException("registerLibService");
            if (windowService == null) throw new ArgumentNullException(nameof(windowService));

            ExtendedPropertyActionModel action = (ExtendedPropertyActionModel)actionModel;

            opg = new OperGrps { _ops = new OperOffsTab() };

            // References keep a fixed order: macro, bit, word, then window. If no flag is set, the
            // group comes back with an empty table rather than null.
            if (action.IsMacro)
            {
                var oper = OperationFactory.BuildGuidOperation(action.MacroID);
                opg._ops.References.Add(oper);
            }

            if (action.IsBitAddr)
            {
                var bit = OperationFactory.BuildSwitchOperation(action.BitAddress, action.BitValue, registerLibService, variables, dataToString, dateTimeToString, idToString);
                opg._ops.References.Add(bit);
            }

            if (action.IsWordAddr)
            {
                var word = OperationFactory.BuildDataTypeOperation(action.WordAddress, action.WordValue, registerLibService, variables, dataToString, dateTimeToString, idToString);
                opg._ops.References.Add(word);
            }

            if (action.IsPopupWindow)
            {
                var window = OperationFactory.BuildWindowOperation(action.WindowId, windowService, false);
                opg._ops.References.Add(window);
            }

            return opg;
        }
    }
}

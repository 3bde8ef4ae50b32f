/*
 * Turns a switch property model into an action bundle. Its actions are grouped by action type, and
 * each group becomes one target holding a numeric type code and a registry of converted actions.
 * BuildActionModels drives the process. For each group it adds a target to the bundle, then calls
 * ApplyActionType to set the code, then BuildActionList to fill the actions. Each item is passed
 * to the converter that matches its model class, along with the caller's context object.
 */
using Containers;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions;
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WindowFun;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.KeyFun;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.DataTransfer;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer;

namespace SwitchActionBuilding
{
    internal static class SwitchPropertyExtensions
    {
        /// <summary>
        /// The argument must be a SwitchPropertyModel or the cast throws. Returns null, not an
        /// empty bundle, when the switch function is disabled, so callers must check for null.
        /// </summary>
        public static ActionBundle BuildActionModels(this object switchProperty, object context)
        {
            ActionBundle bundle = null;
            if (!((SwitchPropertyModel)switchProperty).SwitchFunctionIsEnabled)
            {
                return bundle;
            }

            bundle = new ActionBundle();
            // GroupBy keeps keys in order of first appearance and items in list order. For
            // example, list [Bit A, Word B, Bit C] yields two groups: BitFunc with A and C, then
            // WordFunc with B. The result is two targets in that order.
            List<IGrouping<SwitchActionType, SwitchActionListItemBaseModel>> groups = ((SwitchPropertyModel)switchProperty).ActionList
                .GroupBy(item => item.Action)
                .ToList();
            int groupCount = groups.Count;
            for (int index = 0; index < groupCount; index++)
            {
                // ElementAt on a List indexes directly, so this equals groups[index].
                IGrouping<SwitchActionType, SwitchActionListItemBaseModel> group = groups.ElementAt(index);
                SwitchActionTarget target = new SwitchActionTarget();
                // The target is added to the bundle before it is filled. If ApplyActionType throws
                // for an unknown type, the bundle already holds a half-built target, but the
                // exception still leaves this method.
                bundle.F8LrsreYMO().Add(target);
                ApplyActionType(target, group.Key);
                BuildActionList(context, target, group);
            }
            return bundle;
        }

        /// <summary>
        /// Builds a fresh registry for one group and attaches it to the target through an
        /// ActionListWrapper, replacing any earlier list on that target.
        /// </summary>
        private static void BuildActionList(object context, object target, IGrouping<SwitchActionType, SwitchActionListItemBaseModel> group)
        {
            Registry registry = new Registry();
            foreach (SwitchActionListItemBaseModel item in group)
            {
                // Type checks run in a fixed order, and each item goes to at most one converter.
                // Items of any other model class add nothing, so such a group can end up with an
                // empty registry.
                if (item is SwitchBitFuncModel)
                {
                    SwitchBitFuncModel bitFunc = item as SwitchBitFuncModel;
                    registry.F8LrsreYMO().Add(BitActionConverter.c61qe7l5ms(bitFunc, context));
                }
                else if (item is SwitchWordFuncModel)
                {
                    SwitchWordFuncModel wordFunc = item as SwitchWordFuncModel;
                    registry.F8LrsreYMO().Add(WordFuncConverter.F0SbqYevUw(wordFunc, context));
                }
                else if (item is SwitchWindowFuncModel)
                {
                    SwitchWindowFuncModel windowFunc = item as SwitchWindowFuncModel;
                    registry.F8LrsreYMO().Add(WindowFuncConverter.ypDbc4gZXi(windowFunc, context));
                }
                else if (item is SwitchFKeyFuncModel)
                {
                    SwitchFKeyFuncModel fKeyFunc = item as SwitchFKeyFuncModel;
                    registry.F8LrsreYMO().Add(FKeyFuncConverter.q9obRkYLG9(fKeyFunc, context));
                }
                else if (item is SwitchDataTransferModel)
                {
                    SwitchDataTransferModel dataTransfer = item as SwitchDataTransferModel;
                    registry.F8LrsreYMO().Add(DataTransferConverter.qfJbG8bfRv(dataTransfer, context));
                }
                else if (item is SwitchFormulaTransferModel)
                {
                    SwitchFormulaTransferModel formulaTransfer = item as SwitchFormulaTransferModel;
                    registry.F8LrsreYMO().Add(FormulaTransferConverter.xfObU4Y7qL(formulaTransfer, context));
                }
            }
            ((SwitchActionTarget)target).FaZTkXPhrl = new ActionListWrapper { xTHtaG53HZ = registry };
        }

        /// <summary>
        /// Maps each handled enum value to a fixed unsigned code on the target. BitFunc to
        /// WindowFunc take 1 to 3, and FKeyFunc to ScreenshotFunc take 513 to 518.
        /// </summary>
        internal static void ApplyActionType(object target, SwitchActionType actionType)
        {
            SwitchActionTarget actionTarget = (SwitchActionTarget)target;
            switch (actionType)
            {
                case SwitchActionType.BitFunc:
                    actionTarget.SNcT2iBB5r = 1u;
                    break;
                case SwitchActionType.WordFunc:
                    actionTarget.SNcT2iBB5r = 2u;
                    break;
                case SwitchActionType.WindowFunc:
                    actionTarget.SNcT2iBB5r = 3u;
                    break;
                case SwitchActionType.FKeyFunc:
                    actionTarget.SNcT2iBB5r = 513u;
                    break;
                case SwitchActionType.DataTransfer:
                    actionTarget.SNcT2iBB5r = 514u;
                    break;
                case SwitchActionType.FormulaTransfer:
                    actionTarget.SNcT2iBB5r = 515u;
                    break;
                case SwitchActionType.MacroFunc:
                    actionTarget.SNcT2iBB5r = 516u;
                    break;
                case SwitchActionType.PrintFunc:
                    actionTarget.SNcT2iBB5r = 517u;
                    break;
                case SwitchActionType.ScreenshotFunc:
                    actionTarget.SNcT2iBB5r = 518u;
                    break;
                // Any enum value not listed above fails here. The message includes the value's
                // name, and the exception propagates out of BuildActionModels.
                default:
                    throw new InvalidOperationException(string.Concat("SwitchActionType数据异常", actionType.ToString()));
            }
        }
    }
}

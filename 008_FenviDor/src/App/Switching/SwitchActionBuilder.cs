/*
 * Turns a switch property model into an ActionBlock, or into null when the switch function is
 * disabled. The model's actions are grouped by action type, and each group gets one ActionContext
 * in the block. ApplySwitchAction stamps each context with a numeric code for its type.
 * BuildActionItems then converts each action in the group with the converter that matches its
 * model type and attaches the resulting item list to that context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.DataTransfer;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.KeyFun;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WindowFun;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;

namespace App.Switching
{
    internal static class SwitchActionBuilder
    {
        /// <summary>
        /// Both parameters are typed as object; context is not read here and is passed unchanged to
        /// every converter call.
        /// </summary>
        public static ActionBlock BuildActionBlocks(this object switchProperty, object context)
        {
            // A direct cast, so passing anything other than a SwitchPropertyModel throws
            // InvalidCastException.
            var model = (SwitchPropertyModel)switchProperty;
            if (!model.SwitchFunctionIsEnabled)
            {
                // Callers get null rather than an empty block when the switch is off, so they must
                // check for it.
                return null;
            }

            var block = new ActionBlock();
            // GroupBy keeps groups in the order each key first appears and keeps item order inside
            // a group; e.g. actions typed 0, 3, 0 give two groups, type 0 holding the first and
            // third actions, then type 3.
            List<IGrouping<SwitchActionType, SwitchActionListItemBaseModel>> groups = model.ActionList
                .GroupBy<SwitchActionListItemBaseModel, SwitchActionType>(item => item.Action)
                .ToList();
            int count = groups.Count;
            for (int index = 0; index < count; index++)
            {
                IGrouping<SwitchActionType, SwitchActionListItemBaseModel> group = groups[index];
                var actionContext = new ActionContext();
                // The context joins the block before it is filled, so a throw below leaves a
                // partly built block that is never returned.
                block.J4L1XutA6v().Add(actionContext);
                ApplySwitchAction(actionContext, group.Key);
                BuildActionItems(context, actionContext, group);
            }

            return block;
        }

        private static void BuildActionItems(object context, ActionContext actionContext, IGrouping<SwitchActionType, SwitchActionListItemBaseModel> group)
        {
            var items = new ActionItemList();
            // Items whose runtime type matches none of the six model checks add nothing and raise
            // no error.
            foreach (SwitchActionListItemBaseModel action in group)
            {
                if (action is SwitchBitFuncModel)
                {
                    items.J4L1XutA6v().Add(BitFunctionConverter.q5ny5pqwGk((SwitchBitFuncModel)action, context));
                }
                else if (action is SwitchWordFuncModel)
                {
                    items.J4L1XutA6v().Add(WordFunctionConverter.tx4Qw8ofbK((SwitchWordFuncModel)action, context));
                }
                else if (action is SwitchWindowFuncModel)
                {
                    items.J4L1XutA6v().Add(WindowFunctionConverter.EVPQG5X9dH((SwitchWindowFuncModel)action, context));
                }
                else if (action is SwitchFKeyFuncModel)
                {
                    items.J4L1XutA6v().Add(KeyFunctionConverter.MoZQZVANpy((SwitchFKeyFuncModel)action, context));
                }
                else if (action is SwitchDataTransferModel)
                {
                    items.J4L1XutA6v().Add(DataTransferConverter.TbxQk77Df4((SwitchDataTransferModel)action, context));
                }
                else if (action is SwitchFormulaTransferModel)
                {
                    items.J4L1XutA6v().Add(FormulaTransferConverter.D6OQijRM42((SwitchFormulaTransferModel)action, context));
                }
            }

            // The converted items become a new holder that replaces whatever the context held
            // before.
            actionContext.zjkGBT9rYG = new ActionListHolder { uDEZGSW7pB = items };
        }

        private static void ApplySwitchAction(ActionContext actionContext, SwitchActionType actionType)
        {
            // Each of the nine known action types maps to one fixed code; for the example groups
            // above, type 0 gets 1u and type 3 gets 513u.
            switch (actionType)
            {
                case (SwitchActionType)0:
                    actionContext.XT3GtIb6Te = 1u;
                    break;
                case (SwitchActionType)1:
                    actionContext.XT3GtIb6Te = 2u;
                    break;
                case (SwitchActionType)2:
                    actionContext.XT3GtIb6Te = 3u;
                    break;
                case (SwitchActionType)3:
                    actionContext.XT3GtIb6Te = 513u;
                    break;
                case (SwitchActionType)4:
                    actionContext.XT3GtIb6Te = 514u;
                    break;
                case (SwitchActionType)5:
                    actionContext.XT3GtIb6Te = 515u;
                    break;
                case (SwitchActionType)6:
                    actionContext.XT3GtIb6Te = 516u;
                    break;
                case (SwitchActionType)7:
                    actionContext.XT3GtIb6Te = 517u;
                    break;
                case (SwitchActionType)8:
                    actionContext.XT3GtIb6Te = 518u;
                    break;
                default:
                    // Any value outside 0 to 8 throws, and the exception message includes that
                    // value.
                    throw new InvalidOperationException("SwitchActionType数据异常" + actionType.ToString());
            }
        }
    }
}

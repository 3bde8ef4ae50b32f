/*
 * Builds an ActionGroup from an extended-property action model by testing four independent flags
 * in a fixed order: macro, bit write, word write, popup window. Each flag that is set appends one
 * item made by ActionItemBuilder, so items appear in that order. A model with no flags set yields
 * an empty list.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;

namespace ExtendedPropertyActionBuilding
{
    using System;
    using Operations;

    internal static class ActionGroupFactory
    {
        /// <summary>
        /// 获取扩展参数值
        /// </summary>
        public static ActionGroup BuildActionGroup(this ExtendedPropertyActionModel extendedPropertyActionModel, object registerLibService, [NotNull] WindowService windowService, object generateDevice, object addrAllocator, object statusWordAddressMapping)
        {
            // The register library and window services are required, so they are checked up front.
            // The device, allocator and mapping objects are passed on unchecked.
            if (registerLibService == null)
            {
                throw new ArgumentNullException("registerLibService");
            }
            if (windowService == null)
            {
                throw new ArgumentNullException("windowService");
            }
            // The ActionList is created here so the branches below can append to GetItems without
            // a null check.
            ActionGroup actionGroup = new ActionGroup { Actions = new ActionList() };
            if (extendedPropertyActionModel.IsMacro)
            {
                var macroItem = ActionItemBuilder.BuildGuidRequest(extendedPropertyActionModel.MacroID);
                actionGroup.Actions.GetItems().Add(macroItem);
            }
            if (extendedPropertyActionModel.IsBitAddr)
            {
                // The bit write and the word write below both get the same register library,
                // device, allocator and status-word mapping objects, forwarded unchanged.
                var bitItem = ActionItemBuilder.BuildSwitchRequest(extendedPropertyActionModel.BitAddress, extendedPropertyActionModel.BitValue, registerLibService, generateDevice, addrAllocator, statusWordAddressMapping);
                actionGroup.Actions.GetItems().Add(bitItem);
            }
            if (extendedPropertyActionModel.IsWordAddr)
            {
                var wordItem = ActionItemBuilder.BuildDataRequest(extendedPropertyActionModel.WordAddress, extendedPropertyActionModel.WordValue, registerLibService, generateDevice, addrAllocator, statusWordAddressMapping);
                actionGroup.Actions.GetItems().Add(wordItem);
            }
            if (extendedPropertyActionModel.IsPopupWindow)
            {
                // The window item is built with a fixed false argument, so this third parameter
                // never varies with the model.
                var windowItem = ActionItemBuilder.BuildWindowRequest(extendedPropertyActionModel.WindowId, windowService, false);
                actionGroup.Actions.GetItems().Add(windowItem);
            }
            return actionGroup;
        }
    }
}

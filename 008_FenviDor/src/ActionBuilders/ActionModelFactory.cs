/*
 * Turns an extended property action model into a list of runtime actions. CreateActionModel checks
 * four independent flags on the model through small cast helpers. For each flag that is set, it
 * asks ActionServices for a matching action and appends it to the result's item list. The register
 * service, element and component objects are passed unchanged to the bit and word action builders,
 * while the window service is used only for the popup window action. The model must be an
 * ExtendedPropertyActionModel, since every helper casts it to that type.
 */
namespace ActionBuilders
{
    using System;

    using DiomA2VjuK1lfYUJGl;
    using F91tPIE2OepuccuXVFZ;
    using Ja8LPLMGOxwrkwd1EAw;
    using Pat4DpImQ9J0eIi3jB;
    using QA9OXRMQ9BrWYPdrFEf;
    using VdcRkaMLBd74GFqBtZO;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
    using FenviDor.Hmi.Configurations;

    /// <summary>
    /// Builds the runtime actions of an extended property action model.
    /// </summary>
    internal static class ActionModelFactory
    {
        /// <summary>
        /// Creates the actions described by the model.
        /// </summary>
        /// <param name="model">The extended property action model.</param>
        /// <param name="registerLibService">The registerLibService.</param>
        /// <param name="windowService">The windowService.</param>
        /// <param name="addElement">The addElement.</param>
        /// <param name="elementService">The elementService.</param>
        /// <param name="component">The component.</param>
        /// <returns>The created actions.</returns>
        public static ActionResult CreateActionModel(this
            object model,
            object registerLibService,
            [NotNull] WindowBuildInfoProvider windowService,
            object addElement,
            object elementService,
            object component)
        {
            // Only these two services are checked up front; addElement, elementService and
            // component are forwarded to the builders as given.
            if (registerLibService == null)
            {
                throw new ArgumentNullException("registerLibService");
            }

            if (windowService == null)
            {
                throw new ArgumentNullException("windowService");
            }

            // Items starts as an empty ActionContext that is used below as an ActionItemList of
            // ActionItem; if none of the four flags is set, the result comes back with that empty
            // list.
            var result = new ActionResult
            {
                Items = new ActionContext()
            };

            // The four checks are independent, not exclusive, so one model can yield up to four
            // actions, appended in the order macro, bit, word, popup window. For example, a model
            // with IsBitAddr and IsPopupWindow set yields two items, with the bit action first.
            if (IsMacroAction(model))
            {
                var macroAction = (ActionItem)ResolveMacro(GetMacroId(model));
                ((ActionItemList<ActionItem>)result.Items).GetItems().Add(macroAction);
            }

            if (IsBitAddress(model))
            {
                var bitAction = (ActionItem)CreateBitAction(GetBitAddress(model),
                    GetBitValue(model),
                    registerLibService,
                    addElement,
                    elementService,
                    component);
                ((ActionItemList<ActionItem>)result.Items).GetItems().Add(bitAction);
            }

            if (IsWordAddress(model))
            {
                // The word value is read as a double and boxed to object before it is handed to
                // the builder, which takes the value untyped.
                var wordAction = (ActionItem)CreateWordAction(GetWordAddress(model),
                    (object)GetWordValue(model),
                    registerLibService,
                    addElement,
                    elementService,
                    component);
                ((ActionItemList<ActionItem>)result.Items).GetItems().Add(wordAction);
            }

            if (IsPopupWindow(model))
            {
                // The popup action needs only the window id and the window service; the register
                // and element objects play no part here.
                ActionItem windowAction = ActionServices.CreateWindowAction(GetWindowId(model), windowService, false);
                ((ActionItemList<ActionItem>)result.Items).GetItems().Add(windowAction);
            }

            return result;
        }

        /// <summary>
        /// These readers all cast the untyped model to ExtendedPropertyActionModel, so any other
        /// object passed as model makes the cast throw.
        /// </summary>
        internal static bool IsMacroAction(object model)
        {
            return ((ExtendedPropertyActionModel)model).IsMacro;
        }

        internal static Guid GetMacroId(object model)
        {
            return ((ExtendedPropertyActionModel)model).MacroID;
        }

        /// <summary>
        /// Wraps ActionServices.CreateMacroAction so that the caller gets an untyped object, which
        /// CreateActionModel casts back to ActionItem.
        /// </summary>
        internal static object ResolveMacro(Guid macroId)
        {
            return ActionServices.CreateMacroAction(macroId);
        }

        internal static bool IsBitAddress(object model)
        {
            return ((ExtendedPropertyActionModel)model).IsBitAddr;
        }

        internal static object GetBitAddress(object model)
        {
            return ((ExtendedPropertyActionModel)model).BitAddress;
        }

        internal static SwitchType GetBitValue(object model)
        {
            return ((ExtendedPropertyActionModel)model).BitValue;
        }

        /// <summary>
        /// Passes every argument straight through to ActionServices.CreateBitAction; the result is
        /// returned as object and cast to ActionItem by the caller.
        /// </summary>
        internal static object CreateBitAction(object address, SwitchType value, object registerLibService, object addElement, object elementService, object component)
        {
            return ActionServices.CreateBitAction(address, value, registerLibService, addElement, elementService, component);
        }

        internal static bool IsWordAddress(object model)
        {
            return ((ExtendedPropertyActionModel)model).IsWordAddr;
        }

        internal static object GetWordAddress(object model)
        {
            return ((ExtendedPropertyActionModel)model).WordAddress;
        }

        internal static double GetWordValue(object model)
        {
            return ((ExtendedPropertyActionModel)model).WordValue;
        }

        internal static object CreateWordAction(object address, object value, object registerLibService, object addElement, object elementService, object component)
        {
            return ActionServices.CreateWordAction(address, value, registerLibService, addElement, elementService, component);
        }

        internal static bool IsPopupWindow(object model)
        {
            return ((ExtendedPropertyActionModel)model).IsPopupWindow;
        }

        internal static Guid GetWindowId(object model)
        {
            return ((ExtendedPropertyActionModel)model).WindowId;
        }
    }
}

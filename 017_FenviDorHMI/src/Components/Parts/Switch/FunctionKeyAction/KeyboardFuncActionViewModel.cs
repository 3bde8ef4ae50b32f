/*
 * View model for the keyboard function action. It conducts a KeyboardFuncActionInfo model and
 * exposes five option lists for the view: function type, cursor direction, text selection, text
 * manipulation and mapped keyboard function. Locate accepts only a context whose top identity
 * frame is the Keyboard frame, then defers to the attached view. An empty context or any other
 * frame throws.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using FenviDor.Asynchronous;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
using FenviDor.Locating;
using FenviDor.View;

namespace FenviDor.Hmi.Components.Parts.Switch.FunctionKeyAction
{
    public class KeyboardFuncActionViewModel : ConductorWithModel<object, KeyboardFuncActionInfo>, ILocator
    {
        public SwitchKeyboardFuncTypeCollection SwitchKeyboardFuncTypeCollection { get; set; }
        public SwitchCursorDirectionCollection SwitchCursorDirectionCollection { get; set; }
        public SwitchTextSelectionTypeCollection SwitchTextSelectionTypeCollection { get; set; }
        public SwitchTextManipulationTypeCollection SwitchTextManipulationTypeCollection { get; set; }
        public SwitchMapKeyboardFunctionCollection SwitchMapKeyboardFunctionCollection { get; set; }

        /// <summary>
        /// Each option list is fetched once here, per view model instance, and is not reloaded
        /// afterwards.
        /// </summary>
        public KeyboardFuncActionViewModel()
        {
            SwitchKeyboardFuncTypeCollection = SwitchKeyboardFuncTypeCollection.Fetch();
            SwitchCursorDirectionCollection = SwitchCursorDirectionCollection.Fetch();
            SwitchTextSelectionTypeCollection = SwitchTextSelectionTypeCollection.Fetch();
            SwitchTextManipulationTypeCollection = SwitchTextManipulationTypeCollection.Fetch();
            SwitchMapKeyboardFunctionCollection = SwitchMapKeyboardFunctionCollection.Fetch();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {

            // A context with no frames throws instead of returning a task.
            if (!locatingContext.HasFrame)
                throw new NotExpectedLocationFrameException("window oper switch action should have frames.");

            var identityFrame = locatingContext.Peek<IdentityLocationFrame>();
            // Only the Keyboard frame is handled. Locating then continues once this view model's
            // view is attached.
            if (identityFrame == SwitchSettingsLocationTable.Keyboard)
                return locatingContext.LocateOnViewAttached(token, errorCallback, this);

            // Any other identity frame is rejected with an exception that names it.
            throw new NotRecognizedLocationFrameException(identityFrame);
        }
    }
}

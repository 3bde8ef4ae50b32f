/*
 * Resolves a location path, of the shape the settings checker builds, back to the data it names.
 * GetDataCore consumes frames from the locating context in order. The path is either a lone
 * Actions identity frame, which names the list itself, or an index frame followed by an identity
 * frame naming the action kind. For the second shape it takes the action at that index, confirms
 * it is of the named kind, and passes the remaining frames to that kind's location manager. A
 * missing action or a kind mismatch returns false; an unknown frame throws.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.BitSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.RecipeTransferSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WindowOperSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew
{
    public class SwitchSettingsLocationManager : LocationManager
    {
        private readonly ISwitchSettingsData _model;

        public SwitchSettingsLocationManager([NotNull] ISwitchSettingsData model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        /// <summary>
        /// getData is not used here; it is passed unchanged to the per-kind manager that resolves
        /// the rest of the path.
        /// </summary>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null) throw new ArgumentNullException("locatingContext");

            // When the switch is off, no location inside it resolves, matching the checker, which
            // reports nothing in that case.
            if (!_model.UseSwitch)
                return false;

            // A path that starts with an identity frame resolves only when that frame is Actions
            // with nothing after it; Actions followed by more frames, or any other name, throws
            // NotRecognizedLocationFrameException.
            if (locatingContext.TryPeek<IdentityLocationFrame>())
            {
                var dequeue = locatingContext.Dequeue<IdentityLocationFrame>();
                if (dequeue == SwitchSettingsLocationTable.Actions && !locatingContext.HasFrame)
                    return true;
                throw new NotRecognizedLocationFrameException(dequeue);
            }
            {
                // Any other path is read as an index frame, then a kind frame, then whatever the
                // per-kind manager consumes.
                var next = locatingContext.Dequeue<IndexLocationFrame>();
                var actions = _model.ActionList.ToList();
                // An index past the end, such as index 5 with three actions, returns false rather
                // than throwing, so a location kept from before the list shrank simply fails to
                // resolve.
                if (next.Index >= actions.Count)
                    return false;

                IdentityLocationFrame newIdentity = locatingContext.Dequeue<IdentityLocationFrame>();
                ISwitchAction action = actions[next.Index];
                // Each kind branch returns false when the action at that index is of another kind,
                // such as a Bit frame at an index that now holds a word action.
                if (newIdentity == SwitchSettingsLocationTable.Bit)
                {
                    if (action as IBitSwitchActionData == null)
                        return false;
                    return new BitSwitchActionLocationManager(action as IBitSwitchActionData).TryGetData(locatingContext, getData);
                }
                if (newIdentity == SwitchSettingsLocationTable.Word)
                {
                    if (action as IWordSwitchActionData == null)
                        return false;
                    return new WordSwitchActionLocationManager(action as IWordSwitchActionData).TryGetData(locatingContext, getData);
                }
                if (newIdentity == SwitchSettingsLocationTable.Window)
                {
                    if (action as IWindowOperSwitchActionData == null)
                        return false;
                    return new WindowOperSwitchActionLocationManager(action as IWindowOperSwitchActionData).TryGetData(
                        locatingContext, getData);
                }
                if (newIdentity == SwitchSettingsLocationTable.Key)
                {
                    if (action as IFunctionKeySwitchActionData == null)
                        return false;
                    return new FunctionKeySwitchActionLocationManager(action as IFunctionKeySwitchActionData).TryGetData(
                        locatingContext, getData);
                }
                if (newIdentity == SwitchSettingsLocationTable.DataTransfer)
                {
                    if (action as IDataTransferSwitchActionData == null)
                        return false;
                    return new DataTransferSwitchActionLocationManager(action as IDataTransferSwitchActionData).TryGetData(
                        locatingContext, getData);
                }
                if (newIdentity == SwitchSettingsLocationTable.FormulaTransfer)
                {
                    if (action as IRecipeTransferSwitchActionData == null)
                        return false;
                    return new RecipeTransferSwitchActionLocationManager(action as IRecipeTransferSwitchActionData).TryGetData(
                        locatingContext, getData);
                }
                // Any identity frame other than the six kinds handled above throws instead of
                // returning false.
                throw new NotRecognizedLocationFrameException(newIdentity);
            }
        }
    }
}

/*
 * Validates a PLC control model and reports each problem to a rule context, keyed by the location
 * of the offending field. It first checks every address the PLCControlModelAddressProvider lists
 * for the model. It then checks each referenced window, macro, capture window or audio item: an
 * empty Guid and a Guid that the matching service reports as missing each produce their own error
 * message.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.PLCControl;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Configurations.PLCControl
{
    /// <summary>
    /// Checker for one IPLCControlModel; it holds no other state, so Check can be called again
    /// after the model changes.
    /// </summary>
    public class PLCControlModelChecker : IChecker
    {
        private readonly IPLCControlModel _model;

        public PLCControlModelChecker(
            [NotNull] IPLCControlModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        /// Each message property calls StringParser.Parse on every read rather than caching the
        /// text.
        /// </summary>
        public static string WindowCannotBeEmpty
        {
            get
            {
                return StringParser.Parse("${res:FenviDor.HMI.PLCControlProperty.WindowsIdWarning}");
            }
        }

        /// <summary>
        /// These NotExsit messages are used when the Guid is not empty but the service does not
        /// find it.
        /// </summary>
        public static string WindowNotExsit
        {
            get
            {
                return StringParser.Parse("${res:引用的窗口不存在}");
            }
        }

        public static string MacroCannotBeEmpty
        {
            get
            {
                return StringParser.Parse("${res:FenviDor.HMI.PLCControlProperty.MacroWarning}");
            }
        }

        public static string MacroNotExsit
        {
            get
            {
                return StringParser.Parse("${res:引用的宏不存在。}");
            }
        }

        public static string AudioCannotBeEmpty
        {
            get
            {
                return StringParser.Parse("${res:FenviDor.HMI.PLCControlProperty.SoundWarning}");
            }
        }

        public static string AudioNotExsit
        {
            get
            {
                return StringParser.Parse("${res:引用的音频文件不存在}");
            }
        }

        public static string CaptureWindowCannotBeEmpty
        {
            get
            {
                return StringParser.Parse("${res:FenviDor.Components.Parts.WindowSelectorPart.WindowSelectorTabItem.PleaseChooseAWindow}");
            }
        }

        public static string CaptureWindowNotExsit
        {
            get
            {
                return StringParser.Parse("${res:TableDrawing_ReselectWindow}");
            }
        }

        /// <summary>
        /// Both arguments are checked before any result is added, so a null argument adds nothing
        /// to the context.
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            // Every item pairs an address with the location of its field, so address errors point
            // at the exact trigger or window field.
            foreach (var item in new PLCControlModelAddressProvider(this._model).GetAddresses(parentLocation))
            {
                AddressUtils.Check(item.Address, ruleContext, item.Location, false);
            }

            // The effective window is checked for every control type, but only when
            // IsValidOnOpenWindow is set.
            if (this._model.IsValidOnOpenWindow)
            {
                // Guid.Empty means no window was chosen. The existence lookup only runs for a
                // non-empty ID, so each field gets at most one error.
                if (this._model.EffectiveWindowsId == Guid.Empty)
                {
                    ruleContext.AddErrorResult(
                        WindowCannotBeEmpty,
                        parentLocation.AppendNew(PLCControlConfigLocationTable.EffectiveWindowsId));
                }
                else if (!ruleContext.Services.WindowService.Exists(this._model.EffectiveWindowsId))
                {
                    ruleContext.AddErrorResult(
                        WindowNotExsit,
                        parentLocation.AppendNew(PLCControlConfigLocationTable.EffectiveWindowsId));
                }
            }

            // A macro is required only for ProcessMacro; the trigger type plays no part here.
            if (this._model.ControlType == PLCControlType.ProcessMacro)
            {
                if (this._model.MacroID == Guid.Empty)
                {
                    ruleContext.AddErrorResult(
                        MacroCannotBeEmpty, parentLocation.AppendNew(PLCControlConfigLocationTable.MacroID));
                }
                else if (!ruleContext.Services.MacroService.Exists(this._model.MacroID))
                {
                    ruleContext.AddErrorResult(
                        MacroNotExsit, parentLocation.AppendNew(PLCControlConfigLocationTable.MacroID));
                }
            }

            // With PlcWindow the window comes from CaptureWindowAddress and is checked as an
            // address above, so only SelectedWindow needs a stored window ID.
            if (this._model.ControlType == PLCControlType.CaptureScreen &&
                this._model.CaptureWindowIdType == CaptureWindowIdType.SelectedWindow)
            {
                if (this._model.WindowId == Guid.Empty)
                {
                    ruleContext.AddErrorResult(
                        CaptureWindowCannotBeEmpty, parentLocation.AppendNew(PLCControlConfigLocationTable.CaptureWindowId));
                }
                else if (!ruleContext.Services.WindowService.Exists(this._model.WindowId))
                {
                    ruleContext.AddErrorResult(
                        CaptureWindowNotExsit, parentLocation.AppendNew(PLCControlConfigLocationTable.CaptureWindowId));
                }
            }

            // The audio ID is only checked when the audio type is SelectAudio.
            if (this._model.ControlType == PLCControlType.SoundControl && this._model.SelectedAudioType == AudioType.SelectAudio)
            {
                if (this._model.AudioID == Guid.Empty)
                {
                    ruleContext.AddErrorResult(
                        AudioCannotBeEmpty, parentLocation.AppendNew(PLCControlConfigLocationTable.AudioID));
                    // This return leaves Check early, but no checks follow this block, so nothing
                    // is skipped.
                    return;
                }
                
                if (!ruleContext.Services.AudioService.Exists(this._model.AudioID))
                {
                    ruleContext.AddErrorResult(
                        AudioNotExsit, parentLocation.AppendNew(PLCControlConfigLocationTable.AudioID));
                }
            }
        }
    }
}

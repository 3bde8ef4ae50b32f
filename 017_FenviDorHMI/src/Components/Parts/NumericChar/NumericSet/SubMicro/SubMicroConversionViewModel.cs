/*
 * Screen over a SubMicroConversionInfo that offers the project's sub-macros for selection. The
 * list starts with a placeholder entry keyed by Guid.Empty, followed by every SubMacro-type macro
 * in the project's macro library. IsNumericIput is mirrored into the model's UseInputMicro, which
 * also reruns the model's input-id rule. OnInitialize pushes the flag and validates both ids.
 * SubMicroManager opens the macro editor.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using ContinuousLinq;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Locating;
using FenviDor.Macro;
using FenviDor.Services.Fs;
using FenviDor.View;
using Csla.Rules;
using FenviDor.Hmi.Services;
using FenviDor.Locating;

namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.SubMicro
{
    public class SubMicroConversionViewModel : ScreenWithModel<SubMicroConversionInfo>, ILocator
    {
        private bool _isNumericInput;

        /// <summary>
        /// Setting the value to what it already holds does nothing. When Model is still null, the
        /// value is kept and copied into the model by OnInitialize.
        /// </summary>
        public bool IsNumericIput
        {
            get => _isNumericInput;
            set
            {
                if (_isNumericInput == value)
                {
                    return;
                }
                _isNumericInput = value;
                NotifyOfPropertyChange(() => IsNumericIput);
                if (Model != null)
                {
                    Model.UseInputMicro = IsNumericIput;
                }
            }
        }

        public ReadOnlyContinuousCollection<KeyValuePair<Guid, string>> SubMacros { get; set;}

        public SubMicroConversionViewModel()
        {
            // The Guid.Empty key matches the id that SubMicroConversionInfo's rules skip, so
            // picking this entry never raises a "macro missing" error.
            var emptyMacros = new ObservableCollection<KeyValuePair<Guid, string>>()
            {
                 new KeyValuePair<Guid, string>(Guid.Empty, StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartChannelView.NoUse}"))
            }.AsReadOnly();
            var groupMacros = FenviDor.Project.FsProjectService.CurrentProject.MacroLib.Macros.Where(t => t.MacroType == MacroType.SubMacro).Select(t => new KeyValuePair<Guid, string>(t.UniqueId, t.Name));
            // The placeholder always sits at index 0, which SubMicroManager relies on.
            SubMacros = emptyMacros.Concat(groupMacros);
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            if (Model != null)
            {
                // The view model's flag overwrites whatever UseInputMicro value Load read from the
                // data.
                Model.UseInputMicro = IsNumericIput;
            }
            // Runs both id rules at once, so a reference to a deleted macro shows its error as
            // soon as the screen opens.
            Model?.CheckRules();
        }

        public void SubMicroManager()
        {
            // More than one entry means at least one real sub-macro follows the placeholder. For
            // example, with [placeholder, A, B], macro A is opened for editing. With only the
            // placeholder, the library opens in SubMacro edit mode.
            if (SubMacros.Count > 1)
            {
                HmiServices.ProjectService.CurrentProject.Services.MacroService.EditMacroInfoById(SubMacros[1].Key,
                    MacroType.SubMacro);
                return;
            }
            HmiServices.ProjectService.CurrentProject.Services.MacroService.OpenMacroLibEditMode(MacroType.SubMacro);
        }

        #region ILocator members

        /// <summary>
        /// Completes at once; no location frames are consumed or forwarded.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            return TaskExtensions.FromResult();
        }

        #endregion
    }
}

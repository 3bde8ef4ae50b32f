/*
 * Screen model for choosing one macro of a given type from the current project's macro library.
 * MacroType drives the list: changing it rebuilds Macros, which begins with a "No" entry carrying
 * Guid.Empty and then lists that type's macros as id/name pairs. SelectedMacro holds the chosen
 * id, where Guid.Empty means none, and CanEditMacro is derived from it. AllMacros and EditMacro
 * hand off to the project's macro service. Locate accepts only the macro id frame.
 */
using Torvoto.Infrastructure;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Models.Components.Common.LocationTableForScreen;
using FenviDor.Hmi.Services;
using FenviDor.Macro;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.View;
using Caliburn.Micro;
using ContinuousLinq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FenviDor.Locating;
using System.Windows;
using FenviDor.Asynchronous;

namespace FenviDor.Hmi.Components.Common.Macro
{
    public class MacroSelectorViewModel : Screen, ILocator
    {
        private readonly IDependencyResolver _resolver;

        private MacroType _macroType;
        public MacroType MacroType
        {
            get => _macroType;
            set
            {
                // Returning early on an equal value avoids rebuilding the list and raising a
                // change for a repeated set.
                if (value == _macroType)
                {
                    return;
                }

                _macroType = value;
                NotifyOfPropertyChange(() => MacroType);
                // SelectedMacro is left as it was, even if the rebuilt list no longer contains
                // that id.
                Macros = BuildMacros();
            }
        }

        private Guid _selectedMacro;
        public Guid SelectedMacro
        {
            get => _selectedMacro;
            set
            {
                if (value == _selectedMacro)
                {
                    return;
                }

                _selectedMacro = value;
                NotifyOfPropertyChange(() => SelectedMacro);
                // CanEditMacro is computed from SelectedMacro, so its change has to be raised
                // here. Under the Caliburn.Micro convention it is the guard for the EditMacro
                // action, and bound buttons refresh from it.
                NotifyOfPropertyChange(() => CanEditMacro);
            }
        }

        private bool _canEditMacro;
        public bool CanEditMacro
        {
            // The getter ignores _canEditMacro: only a non-empty selection enables editing. The
            // setter stores the field and raises a change without affecting this result.
            get => SelectedMacro != Guid.Empty;
            set
            {
                if (value == _canEditMacro)
                {
                    return;
                }

                _canEditMacro = value;
                NotifyOfPropertyChange(() => CanEditMacro);
            }
        }

        private ReadOnlyContinuousCollection<KeyValuePair<Guid, string>> _macros;
        public ReadOnlyContinuousCollection<KeyValuePair<Guid, string>> Macros
        {
            get => _macros;
            set
            {
                if (value == _macros)
                {
                    return;
                }

                _macros = value;
                NotifyOfPropertyChange(() => Macros);
            }
        }

        public MacroSelectorViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));

            // Built at construction with the default MacroType value, so Macros is never null
            // before a type is assigned.
            this.Macros = BuildMacros();
        }

        /// <summary>
        /// The "No" entry is always first, followed by a live view that tracks additions and
        /// removals in the macro library. Its filter is not run again over the listed macros when
        /// MacroType changes, so setting MacroType builds the list again.
        /// </summary>
        private ReadOnlyContinuousCollection<KeyValuePair<Guid, string>> BuildMacros()
        {
            var emptyMacro = new ObservableCollection<KeyValuePair<Guid, string>>()
            {
                 new KeyValuePair<Guid, string>(Guid.Empty, StringParser.Parse("${res:FenviDor.HMI.HMISetting.No}"))
            }.AsReadOnly();
            var macros = FsProjectService.CurrentProject.MacroLib.Macros
                            .Where(t => t.MacroType == MacroType)
                            .Select(t => new KeyValuePair<Guid, string>(t.UniqueId, t.Name));
            // ContinuousLinq's Concat joins the fixed entry and the live query into one read-only
            // continuous collection.
            return emptyMacro.Concat(macros);
        }

        public void AllMacros()
        {
            // The null-conditional chain gives null when no project is open. A null id, whether
            // from that or from the service, leaves the selection unchanged.
            var id = HmiServices.ProjectService.CurrentProject?.Services.MacroService.OpenMacroLibAndSelect(MacroType);
            if (id.HasValue)
            {
                SelectedMacro = id.Value;
            }
        }

        public void EditMacro()
        {
            // Guid.Empty is the "No" entry, so there is nothing to edit.
            if (SelectedMacro != Guid.Empty)
            {
                HmiServices.ProjectService.CurrentProject?.Services.MacroService.EditMacroInfoById(SelectedMacro, MacroType);
            }
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            if (!locatingContext.HasFrame)
            {
                throw new NotExpectedLocationFrameException("Macro selector should have frames.");
            }

            // Peek, unlike Dequeue in the parent locators, leaves the frame in the context, so the
            // attached view can still match it against its own frame table.
            var next = locatingContext.Peek<IdentityLocationFrame>();

            if (next == MacroSelectorLocationTable.MacroId)
            {
                return LocatingHelper.LocateOnViewAttached(locatingContext, token, errorCallback, this);
            }

            throw new NotRecognizedLocationFrameException(next);
        }
    }
}

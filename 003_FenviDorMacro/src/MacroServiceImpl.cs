/*
 * Implements the macro service interfaces over one MacroLibInfo supplied at construction, which
 * also seeds an address provider and a location manager over the same macro collection. Address
 * search and replace go through the provider, and both replace methods save the library
 * afterwards. Locating and the edit entry points defer to the static MacroService, or repeat its
 * password gate using modal dialogs. TryCompileMacros pre-builds every macro in turn, and Copy
 * clones a macro under a fresh id and an unused name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Macro;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Models;
using FenviDor.Services.Fs;
using FenviDor.Utility;

namespace FenviDor.Macro
{
    public class MacroServiceImpl : IMacroService, IReadonlyMacroService
    {
        private readonly MacroLibInfo _macroLibInfo;
        private readonly MacroLibAddressProvider _macroLibAddressProvider;
        private readonly MacroLibLocationManager _macroLibLocationManager;

        public MacroServiceImpl([NotNull] MacroLibInfo macroLibInfo)
        {
            // A null library throws at once, and both helpers below are built over the library's
            // Macros collection.
            _macroLibInfo = macroLibInfo ?? throw new ArgumentNullException(nameof(macroLibInfo));
            
            _macroLibAddressProvider = new MacroLibAddressProvider(_macroLibInfo.Macros);
            _macroLibLocationManager = new MacroLibLocationManager(_macroLibInfo.Macros);
        }

        public bool Exists(Guid id)
        {
            // Unlike MacroService.Exists, this checks the id through IdentifierConstraint first
            // and searches this instance's library, not the current project's.
            IdentifierConstraint.Macro.CheckIdArgument(id, nameof(id));
            return _macroLibInfo.Macros.FirstOrDefault(t => t.UniqueId == id) != null;
        }

        /// <summary>
        /// 依次执行所有宏的预编译
        /// 此处并未异步并行执行所有的预编译，原因是当前macrocompiler类不是线程安全的
        /// </summary>
        public async Task TryCompileMacros()
        {
            // All pre-builds run inside one background task. A failing macro is logged as a
            // warning and the loop moves on to the next, so build failures do not fault the
            // returned task.
            await TaskExtensions.Run(async () =>
            {
                foreach (MacroInfo macro in _macroLibInfo.Macros)
                {
                    try
                    {
                        await MacroService.PreBuildMacro(macro);
                    }
                    catch (Exception)
                    {
                        LoggingService.Warn($"{ macro.Name } build failed!");
                    }
                }
            });
        }

        #region IReadonlyMacroService Members

        public IEnumerable<IWritableAddress> GetAddresses()
        {
            return _macroLibAddressProvider.GetAddresses();
        }

        public void FindAddress(AddressSearchOptions option, Asynchronous.IProgressMonitor progressMonitor, Action<AddressSearchResult> callback, Location parentLocation)
        {
            // Each result is passed to callback as the provider yields it, before FindAddress
            // returns.
            foreach (var searchAddress in _macroLibAddressProvider.FindAddresses(option, parentLocation))
            {
                callback(searchAddress);
            }
        }

        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            IAddress address = _macroLibAddressProvider.ReplaceAddress(locatingContext, options);
            _macroLibInfo.Save();

            return address;
        }

        public void ReplaceAddresses(IEnumerable<LocationParameter> locations, AddressReplaceOptions options, IHmiProject project, System.Action<LocationParameter, IAddress> replacedAction)
        {
            foreach (var location in locations)
            {
                // Each location gets its own context, and one frame is dequeued before the
                // provider sees it.
                var context = new LocatingContext(location.Location, project);
                context.Dequeue();

                replacedAction(location, _macroLibAddressProvider.ReplaceAddress(context, options));
            }

            // The library is saved once after the loop, so an exception midway leaves earlier
            // replacements unsaved.
            _macroLibInfo.Save();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Asynchronous.Error> errorCallback, LocatingOption option)
        {
            // A silent locate completes at once without opening anything. Every other option goes
            // to MacroService.Locate, which shows the edit window.
            if (option == LocatingOption.ExecuteSilently)
            {
                return TaskExtensions.FromResult();
            }

            return MacroService.Locate(locatingContext, token, errorCallback); 
        }

        public bool CanLocate(LocatingContext locatingContext)
        {
            return _macroLibLocationManager.IsLoactionValid(locatingContext);
        }

        public void Save()
        {
            _macroLibInfo.Save();
        }

        #endregion
        
        public void Copy(Guid id)
        {
	        // The source macro is found through the current FsProjectService project, not this
	        // instance's library, and an unknown id yields null, which fails at SaveToDto.
	        var item = MacroService.GetMacroById(id);
			
	        var macroInfoDto = item.SaveToDto();
	        macroInfoDto.UniqueId = Guid.NewGuid();
			
	        // Any type other than common macro is logged as a sub macro copy.
	        if(macroInfoDto.MacroType==MacroTypeDto.CommonMacro)
		        Utility.PerfLog.AddPerfLog($"Copy Common Macro: {id} -> {macroInfoDto.UniqueId}", LogType.PerfLog);
	        else
		        Utility.PerfLog.AddPerfLog($"Copy Sub Macro: {id} -> {macroInfoDto.UniqueId}", LogType.PerfLog);

	        // The do-while appends "_Copy" at least once and repeats while the name is taken. For
	        // "Pump" with "Pump_Copy" already present, the result is "Pump_Copy_Copy".
	        do
	        {
		        macroInfoDto.Name += "_Copy";
	        } while (_macroLibInfo.Macros.Any(t => t.Name == macroInfoDto.Name));

	        // The clone is saved before it is added to the library's collection.
	        var macroInfo = MacroInfo.CreateAsChild(macroInfoDto);
	        macroInfo.Save();
	        _macroLibInfo.Macros.Add(macroInfo);
        }

        public string GetMacroName(Guid id)
        {
	        var macroInfo = _macroLibInfo.Macros.FirstOrDefault(t => t.UniqueId == id);
	        // An unknown id gives an empty string, not null.
	        if(macroInfo == null)
		        return string.Empty;

	        return macroInfo.Name;
        }

        /// <summary>
        /// Shows the window modally through the gate below and, unlike
        /// MacroService.EditMacroInfoById, does not record it in MacroWindowsDic.
        /// </summary>
        public void EditMacroInfoById(Guid id, Hmi.Macro.MacroType defaultType = Hmi.Macro.MacroType.CommonMacro)
        {
	        MacroViewModel viewmodel = new MacroViewModel(id, false, defaultType);
	        OperateMacroAndEncryptMacro(viewmodel, defaultType);
        }

        public void OpenMacroLibEditMode(Hmi.Macro.MacroType defaultType = Hmi.Macro.MacroType.CommonMacro)
        {
	        // Unlike the static version, this always goes on to show the window, since there is no
	        // isNew switch.
	        MacroViewModel viewmodel = new MacroViewModel(false, true, defaultType);
	        OperateMacroAndEncryptMacro(viewmodel, defaultType);
        }

        /// <summary>
        /// The AI editor is not in these sources: a new macro is made as in OpenMacroLibEditMode
        /// (Create with AI; Edit with AI opens the library through MacroService.OpenMacroLib); the
        /// text (its callers pass "") is not used.
        /// </summary>
        public void OpenAIMacroLibEditMode(Hmi.Macro.MacroType defaultType, string text)
        {
	        OpenMacroLibEditMode(defaultType);
        }

        public Guid? OpenMacroLibAndSelect(Hmi.Macro.MacroType defaultType = Hmi.Macro.MacroType.CommonMacro)
        {
	        // Returns the id of the macro picked in MacroService.OpenMacroLib. It returns null
	        // when nothing is picked, no project is open, or the password check fails.
	        return MacroService.OpenMacroLib()?.UniqueId;
        }

        /// <summary>
        /// Uses the same gate as MacroService.OperateMacroAndEncryptMacro, but ShowDialog blocks
        /// until the window closes.
        /// </summary>
        private static void OperateMacroAndEncryptMacro(MacroViewModel viewmodel, Hmi.Macro.MacroType defaultType = Hmi.Macro.MacroType.CommonMacro)
        {
            IWindowManager service = IoC.Get<IWindowManager>();
            if (HmiServices.ProjectService.CurrentProject == null)
            {
                return;
            }

            IMacroPasswordConfigService serviceFs =
                HmiServices.ProjectService.CurrentProject.Services.MacroConfigService;

            if (!serviceFs.IsUse(defaultType))
            {
                service.ShowDialog(viewmodel);
                return;
            }

            if (serviceFs.HasVerified(defaultType))
            {
                service.ShowDialog(viewmodel);
                return;
            }

            bool? isPasswordRight = serviceFs.VerifyPasswordByMarco(defaultType, false);
            if (isPasswordRight != true)
            {
                return;
            }

            service.ShowDialog(viewmodel);
        }

        public void CloseMacroView()
        {
	        // Closes only the windows recorded by MacroService.EditMacroInfoById.
	        MacroService.CloseViewModel();
        }
    }

    
}

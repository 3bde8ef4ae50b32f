/*
 * Keeps the recipe library of an HMI project available to the rest of the editor. Each recipe is
 * mirrored as five typed registers in a read-only observable collection, kept in step through the
 * library's CollectionChanged event. Recipes are created and opened through modal dialogs, which
 * hand out address-range ids and a running index stored in the library config file. Address search
 * and replace go to a provider, and location checks go to a manager, both built over the same
 * recipe collection. The config file must exist when the service is built, and UpdateNextIndex
 * must follow each committed creation so the next index is not reused.
 */
namespace FenviDor.HMI.Formula
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using Caliburn.Micro;
    using ContinuousLinq;
    using Torvoto.Annotations;
    using Torvoto.FsDataException;
    using FenviDor.Asynchronous;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Formula;
    using FenviDor.Hmi.FormulaLibrary;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Formula;
    using FenviDor.Hmi.Models.Locating;
    using FenviDor.Hmi.Project;
    using FenviDor.Hmi.SearchAndReplace;
    using FenviDor.Hmi.SearchAndReplace.Address;
    using FenviDor.Locating;
    using FenviDor.Model;
    using FenviDor.Project;
    using FenviDor.Utility;

    using Csla;
    using FenviDor.Hmi;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Collections.Specialized;
    using static Torvoto.GuidExtension;

    public class FormulaService : IFormulaService
    {
        private readonly FormulaLibInfo                                   _formulaLibInfo;
        private readonly ObservableCollection<IMutableFormulaRegister>  _formulaRegistersInternal;
        private readonly IFormulaViewService                              _formulaViewService;
        private readonly Torvoto.DirectoryName                                   _projectDirectory;
        private readonly FormulaLibInfoDto _formulaLibInfoDto;
        private readonly FormulaLibAddressProvider                        _addressProvider;
        private readonly FormulaLibLocationManager                        _locationManager;

        public FormulaService(
            [NotNull] FormulaLibInfo formulaLibInfo,
            [NotNull] IFormulaViewService formulaViewService,
            [NotNull] Torvoto.DirectoryName projectDirectory)
        {
            // The null checks run before the library's CollectionChanged subscription is made.
            if (formulaLibInfo == null)
            {
                throw new ArgumentNullException("formulaLibInfo");
            }
            if (formulaViewService == null)
            {
                throw new ArgumentNullException("formulaViewService");
            }
            if (projectDirectory == null)
            {
                throw new ArgumentNullException("projectDirectory");
            }

            _formulaLibInfo = formulaLibInfo;
            _formulaViewService = formulaViewService;
            _formulaRegistersInternal = new ObservableCollection<IMutableFormulaRegister>();
            FormulaRegisters = new ReadOnlyObservableCollection<IMutableFormulaRegister>(_formulaRegistersInternal);

            // Subscribing before the first fill means later changes are handled from here on;
            // RefreshFormulaRegisters then adds five registers for every recipe already present.
            _formulaLibInfo.Formulas.CollectionChanged += Formulas_CollectionChanged;
            RefreshFormulaRegisters();

            // Formulas hides recipes whose Id is empty, so GetFormula cannot return them, while
            // Exists and the register list still include them.
            var formulasOfNotNullId = formulaLibInfo.Formulas.Where(t => !t.Id.IsEmpty());
            Formulas = formulasOfNotNullId.Select(t => t as IFormulaInfo);
            _projectDirectory = projectDirectory;
            var configPathName = HmiPathManager.Formula.GetFormulaLibraryConfigFileName(_projectDirectory);
            // A missing library config file aborts construction with FsProjectFileLostException
            // carrying the path; nothing here creates the file.
            if (!File.Exists(configPathName))
            {
                throw new FsProjectFileLostException { Path = configPathName };
            }
            // The DTO is held for the service's lifetime; NextIndex reads it and UpdateNextIndex
            // changes it and writes it back.
            _formulaLibInfoDto = DataContractSerializerHelper.LoadDto<FormulaLibInfoDto>(configPathName);
            _addressProvider = new FormulaLibAddressProvider(_formulaLibInfo.Formulas);
            _locationManager = new FormulaLibLocationManager(_formulaLibInfo.Formulas);
        }

        public Boolean Exists(System.Guid id)
        {
            // Unlike GetFormula, this scans the whole library, including recipes with an empty Id.
            return _formulaLibInfo.Formulas.Any(t => t.Id == id);
        }

        public ReadOnlyObservableCollection<IMutableFormulaRegister> FormulaRegisters { get; }

        public ReadOnlyObservableCollection<IMutableFormulaRegister> ObservableRegisters => FormulaRegisters;

        IEnumerable<IFormulaRegister> IReadonlyFormulaService.FormulaRegisters => FormulaRegisters;

        /// <summary>
        /// The name of the recipe register with that key; null when no recipe has it.
        /// </summary>
        public string GetFormulaRegisterName(FormulaRegisterKey key)
        {
            var register = FormulaRegisters.FirstOrDefault(t => t.Key.Equals(key));
            return register == null ? null : register.Name;
        }

        public ContinuousLinq.ReadOnlyContinuousCollection<Hmi.FormulaLibrary.IFormulaInfo> Formulas { get; private set; }

        public IFormulaInfo GetFormula(Guid id)
        {
            // An empty Guid gets null at once, which agrees with the filtering of Formulas.
            if (id.IsEmpty()) { return null; }
            return Formulas.FirstOrDefault(t => t.Id == id);
        }

        /// <summary>
        /// 打开配方信息窗口
        /// </summary>
        public void OpenFormula(Guid id)
        {
            // The recipe is looked up in the current project's library rather than in
            // _formulaLibInfo; an unknown id returns without doing anything.
            var formula = FsProjectService.CurrentProject.FormulaLib.Formulas.FirstOrDefault(c => c.Id == id);
            if (formula == null) { return; }
            var windowManager = IoC.Get<IWindowManager>();
            var vm = new FormulaViewModel(formula);
            // ShowDialog returns a nullable bool, so only an explicit true saves; false or null
            // skips the save.
            if (windowManager.ShowDialog(vm) == true)
            {
                formula.Save();
            }
        }

        /// <summary>
        /// 创建一个配方信息
        /// </summary>
        public IFormulaInfo CreateFormula()
        {
            // The index and the existing recipes come from the current project's services and
            // library, not from this instance's fields.
            var service = FsProjectService.CurrentProject.ProjectContext.Services.FormulaService;
            var info = FormulaInfo.CreateAsChild(service.NextIndex);
            var formulas = FsProjectService.CurrentProject.FormulaLib.Formulas;
            //寻找Id范围可用的起始位置
            var wordStartId = formulas.Count > 0 ? formulas.Max(t => t.NormalInfo.WordAddressRangeId) : 0;
            wordStartId = wordStartId == 0 ? 10000 : wordStartId + 2;
            var bitStartId = formulas.Count > 0 ? formulas.Max(t => t.NormalInfo.BitAddressRangeId) : 0;
            bitStartId = bitStartId == 0 ? 10000 : bitStartId + 2;
            var formulaRegisterId = formulas.Count > 0 ? formulas.Max(t => t.NormalInfo.CurrentFormulaRegId) : 0;
            formulaRegisterId = formulaRegisterId == 0 ? 10001 : formulaRegisterId + 2;

            // The recipe is added inside the transaction so the dialog edits it as a library
            // member; the early returns leave the scope uncommitted.
            using (var scope = Reversible.Transaction.Begin())
            {
                info.NormalInfo.WordAddressRangeId = wordStartId;
                info.NormalInfo.BitAddressRangeId = bitStartId;
                info.NormalInfo.CurrentFormulaRegId = formulaRegisterId;
                formulas.Add(info);
                var windowManager = IoC.Get<IWindowManager>();
                var vm = new FormulaViewModel(info);
                if (windowManager.ShowDialog(vm) == true)
                {
                    // A name that fails validation after OK is treated like Cancel: null is
                    // returned and nothing is saved or counted.
                    if (!info.CheckNameValid())
                    {
                        return null;
                    }
                    // Commit comes before Save and the index bump, so only accepted recipes
                    // advance NextIndex.
                    scope.Commit();
                    info.Save();
                    service.UpdateNextIndex();
                    return info;
                }
                return null;
            }
        }

        public int NextIndex
        {
            get { return _formulaLibInfoDto.NextIndex; }
        }

        public void UpdateNextIndex()
        {
            // The increment is written to the config file at once, so the next index survives
            // reopening the project.
            _formulaLibInfoDto.NextIndex++;
            var configPathName = HmiPathManager.Formula.GetFormulaLibraryConfigFileName(_projectDirectory);
            DataContractSerializerHelper.SaveDto<FormulaLibInfoDto>(_formulaLibInfoDto, configPathName);
        }

        private void Formulas_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Reset carries no item lists, so every register is disposed and the set is rebuilt
            // from the library as it now stands.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                ClearFormulaRegisters();
                RefreshFormulaRegisters();
                return;
            }

            // Replace passes through both branches: the registers matching the old formula's Id
            // are removed first, then the new formula's registers are added, so a shared Id keeps
            // the new registers.
            if (e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Replace)
            {
                var removedRegisters =
                    from formula in e.OldItems.Cast<FormulaInfo>()
                    from formulaRegister in _formulaRegistersInternal
                    where formulaRegister.Key.Id == formula.Id
                    select formulaRegister;
                // ToList runs the query first because the query enumerates
                // _formulaRegistersInternal, which this loop removes from; changing it
                // mid-enumeration would throw. Each register is disposed before it is removed.
                foreach (IMutableFormulaRegister r in removedRegisters.ToList())
                {
                    r.Dispose();
                    _formulaRegistersInternal.Remove(r);
                }
            }
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Replace)
            {
                foreach (FormulaInfo formula in e.NewItems)
                {
                    AddRegisters(formula);
                }
            }
        }

        /// <summary>
        /// 移除寄存器的映射关系。
        /// </summary>
        private void ClearFormulaRegisters()
        {
            foreach (var r in _formulaRegistersInternal)
            {
                r.Dispose();
            }
            _formulaRegistersInternal.Clear();
        }

        /// <summary>
        /// 更新寄存器的集合。
        /// </summary>
        private void RefreshFormulaRegisters()
        {
            foreach (FormulaInfo formula in _formulaLibInfo.Formulas)
            {
                AddRegisters(formula);
            }
        }

        /// <summary>
        /// 添加新寄存器的映射关系。
        /// </summary>
        /// <param name="formula">配方。</param>
        private void AddRegisters(FormulaInfo formula)
        {
            // There is one register per FormulaRegisterType, all keyed by the recipe Id; removal
            // matches on that Id, so all five go together.
            var setReg = new MutableFormulaRegister(new FormulaRegisterKey(formula.Id, FormulaRegisterType.Word), formula);
            var cumulativeReg = new MutableFormulaRegister(new FormulaRegisterKey(formula.Id, FormulaRegisterType.Bit), formula);
            var currentReg = new MutableFormulaRegister(new FormulaRegisterKey(formula.Id, FormulaRegisterType.Index), formula);
            var currentUiReg = new MutableFormulaRegister(new FormulaRegisterKey(formula.Id, FormulaRegisterType.WordIndex), formula);
            var finishedReg = new MutableFormulaRegister(new FormulaRegisterKey(formula.Id, FormulaRegisterType.BitIndex), formula);

            _formulaRegistersInternal.Add(setReg);
            _formulaRegistersInternal.Add(cumulativeReg);
            _formulaRegistersInternal.Add(currentReg);
            _formulaRegistersInternal.Add(currentUiReg);
            _formulaRegistersInternal.Add(finishedReg);
        }

        #region Address Searchable & Replaceable

        public IEnumerable<IWritableAddress> GetAddresses()
        {
            return _addressProvider.GetAddresses();
        }

        public void FindAddress(AddressSearchOptions option, IProgressMonitor progressMonitor, Action<AddressSearchResult> callback, Location parentLocation)
        {
            // Results reach the callback one at a time, on the caller's thread, in the order the
            // provider yields them.
            var searchResults = _addressProvider.FindAddresses(option, parentLocation);
            foreach (var result in searchResults)
            {
                callback(result);
            }
        }

        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            var replaced = _addressProvider.ReplaceAddress(locatingContext, options);
            // Each single replacement saves the library immediately.
            _formulaLibInfo.Save();
            return replaced;
        }

        public void ReplaceAddresses(IEnumerable<LocationParameter> locations, AddressReplaceOptions options, IHmiProject project, Action<LocationParameter,IAddress> replacedAction)
        {
            // Each location gets its own LocatingContext, dequeued once before replacement, and
            // the result is reported through replacedAction; the library is saved once after the
            // whole batch rather than per location.
            foreach(var location in locations)
            {
                var locatingContext = new LocatingContext(location.Location, project);
                locatingContext.Dequeue();
                replacedAction(location, _addressProvider.ReplaceAddress(locatingContext, options));
            }
            _formulaLibInfo.Save();
        }

        #endregion

        #region Locatable

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback, LocatingOption option)
        {
            // ShowLocation returns an already completed task without opening anything; every other
            // option is passed on to FormulaViewService.
            if (option == LocatingOption.ShowLocation)
            {
                return FenviDor.TaskExtensions.FromResult();
            }
            return FormulaViewService.Locate(locatingContext, token, errorCallback);
        }

        public bool CanLocate(LocatingContext locatingContext)
        {
            return _locationManager.IsLoactionValid(locatingContext);
        }

        #endregion

        #region Save 

        public void Save()
        {
            _formulaLibInfo.Save();
        }

        #endregion
    }
}

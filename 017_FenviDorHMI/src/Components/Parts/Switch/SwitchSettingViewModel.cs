/*
 * Backs the dialog that edits a switch part's list of actions, with commands to add, copy, modify,
 * reorder, delete and clear actions of six kinds, each kind edited in its own dialog view model
 * resolved from _resolver. New actions are built from default data, edited in a modal dialog and
 * appended to Model.ActionList only when that dialog returns true. The creation methods, Delete
 * and Clear end with Notify, which refreshes the Can* command states and re-runs Model.CheckRule.
 * Handlers on Model.Data.ActionList publish SwitchActionsChangedMessage whenever the list or one
 * of its items changes. Locate reads index and identity frames from a LocatingContext to select
 * one action and open its editor.
 */
using Caliburn.Micro;
using IoC = Caliburn.Micro.IoC;
using ContinuousLinq;
using Csla.Core;
using Torvoto.Infrastructure;
using Torvoto.Presentation.Services;
using FenviDor.Asynchronous;
using FenviDor.Components.Common;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.Switch.BitSwitchAction;
using FenviDor.Hmi.Components.Parts.Switch.DataTransferSwitchAction;
using FenviDor.Hmi.Components.Parts.Switch.FunctionKeyAction;
using FenviDor.Hmi.Components.Parts.Switch.RecipeTransferSwitchAction;
using FenviDor.Hmi.Components.Parts.Switch.WindowOperSwitchAction;
using FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.BitSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.RecipeTransferSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WindowOperSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Models;
using FenviDor.Services;
using FenviDor.View;
using System;
using FenviDor.Services.Fs;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.Hmi.Components.Parts.Switch
{
  public sealed class SwitchSettingViewModel : ConductorWithModel<object, SwitchSettingsInfo>,ILocator
  {
    /// <summary>
    /// Source of the editor view models and action info objects; every Resolve call in this class
    /// returns the instance that is then loaded or shown.
    /// </summary>
    private readonly IDependencyResolver _resolver;

    /// <summary>
    /// The title is set from a resource string before the argument check, and a null resolver
    /// throws ArgumentNullException.
    /// </summary>
    public SwitchSettingViewModel(IDependencyResolver resolver)
    {
      DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchPropertyViewModel.Title}");

      if (resolver == null)
      {
        throw new ArgumentNullException(nameof(resolver));
      }

      _resolver = resolver;
    }

    /// <summary>
    /// When set before the view loads, picks which creation dialog OnViewLoaded opens at once; null
    /// opens none.
    /// </summary>
    public SwitchFunctionType? FnctionType { get; set; }

    protected override void OnViewLoaded(object view)
    {
        base.OnViewLoaded(view);
          // List change handlers are attached only while the switch is in use, so no
          // SwitchActionsChangedMessage is published for an unused switch.
          if (Model.UseSwitch)
          {
              Model.Data.ActionList.CollectionChanged += ActionList_CollectionChanged;
              Model.Data.ActionList.ChildChanged += ActionList_ChildChanged;
          }

        if (FnctionType != null)
        {
          // Each case calls the matching creation method, so the user starts in a new action's
          // editor; values not listed fall through to default and do nothing.
          switch (FnctionType)
          {
            case SwitchFunctionType.Bit:
              BitFunction();
              break;
            case SwitchFunctionType.Word:
              WordFunction();
              break;
            case SwitchFunctionType.Window:
              WindowFunction();
              break;
            case SwitchFunctionType.Keyboard:
              FKeyFunction();
              break;
            case SwitchFunctionType.DataTransfer:
              DataTransFunction();
              break;
            case SwitchFunctionType.FormulaTransfer:
              FormulaTransfer();
              break;
            default:
              break;
          }
        }
    }

    protected override void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      base.ModelOnPropertyChanged(sender, e);
      // Only a change of UseSwitch is handled here; the current action list is published so
      // listeners learn of the switch being turned on or off.
      if (e.PropertyName == SwitchSettingsInfo.UseSwitchProperty.Name)
      {
        EventAggregator.Publish(
          new SwitchActionsChangedMessage
          {
            Actions = Model.ActionList
          });
                // Turning the switch on attaches the same handlers as OnViewLoaded.
                if (Model.UseSwitch)
                {
                    Model.Data.ActionList.CollectionChanged += ActionList_CollectionChanged;
                    Model.Data.ActionList.ChildChanged += ActionList_ChildChanged;
                }
      }
    }


    protected override void OnDeactivate(bool close)
    {
      base.OnDeactivate(close);
      // Handlers are detached only when the screen closes, not on a plain deactivation, and only
      // when an action list exists.
      if (close)
      {
          if (Model.ActionList != null)
          {
              Model.Data.ActionList.CollectionChanged -= ActionList_CollectionChanged;
              Model.Data.ActionList.ChildChanged -= ActionList_ChildChanged;
          }
      }
    }

      /// <summary>
      /// Any property change inside an action republishes the whole list rather than the single
      /// changed item.
      /// </summary>
      private void ActionList_ChildChanged(object sender, ChildChangedEventArgs e)
    {
        EventAggregator.Publish(
            new SwitchActionsChangedMessage
            {
                Actions = Model.Data.ActionList
            });
    }

    /// <summary>
    /// Adds, removals, moves and clears of the list all publish the full, current list.
    /// </summary>
    private void ActionList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        EventAggregator.Publish(
            new SwitchActionsChangedMessage
            {
                Actions = Model.Data.ActionList
            });
    }

    /// <summary>
    /// Recomputed from Model on each read, so it reflects the latest validation state.
    /// </summary>
    public string ValidationErrorMessages => ModelHelper.GetValidationErrorMessages(Model);

    /// <summary>
    /// Written by Locate from an index frame; the setter raises a change notice only when the value
    /// differs.
    /// </summary>
    private int _selectedIndex;

    public int SelectedIndex
    {
      get => _selectedIndex;
      set
      {
        if (value == _selectedIndex) return;
        _selectedIndex = value;
        NotifyOfPropertyChange(() => SelectedIndex);
      }
    }

    private ISwitchActionBase _currentItem = null;

    /// <summary>
    /// The setter raises every Can* property that depends on the selection, since they all read
    /// CurrentItem's position or presence.
    /// </summary>
    public ISwitchActionBase CurrentItem
    {
      get => _currentItem;
      set
      {
        if (Equals(value, _currentItem)) return;
        _currentItem = value;
        NotifyOfPropertyChange(() => CurrentItem);
        NotifyOfPropertyChange(() => CanMoveUp);
        NotifyOfPropertyChange(() => CanMoveDown);
        NotifyOfPropertyChange(() => CanCopy);
        NotifyOfPropertyChange(() => CanDelete);
        NotifyOfPropertyChange(() => CanModify);
      }
    }

    /// <summary>
    /// IndexOf returns -1 for an item not in the list, and a null list makes the lifted comparison
    /// false, so only a listed item at index 1 or above can move up; index 0 gives false.
    /// </summary>
    public bool CanMoveUp => CanDelete
      && Model?.ActionList?.IndexOf(CurrentItem) > 0;

    /// <summary>
    /// Example: with 3 actions, moving down is allowed only for indices 0 and 1 (less than 3 - 1 =
    /// 2). IndexOf returns -1 for an item not in the list, so such an item cannot move down.
    /// </summary>
    public bool CanMoveDown => CanDelete
      && Model?.ActionList?.IndexOf(CurrentItem) >= 0
      && Model?.ActionList?.IndexOf(CurrentItem) < Model?.ActionList?.Count - 1;

    /// <summary>
    /// Requires at least one action and a selection; CanMoveUp, CanMoveDown, CanCopy and CanModify
    /// all build on this.
    /// </summary>
    public bool CanDelete => Model?.ActionList?.Count > 0
      && CurrentItem != null;

    /// <summary>
    /// A copy also adds an item, so it obeys the same size limit as CanAdd.
    /// </summary>
    public bool CanCopy => CanDelete && CanAdd;

    /// <summary>
    /// The list is capped at 32 actions: with 31 actions adding is allowed, with 32 it is not; a
    /// null list counts as room to add.
    /// </summary>
    public bool CanAdd => Model.ActionList == null
      || Model?.ActionList?.Count < 32;

    /// <summary>
    /// A null list makes the lifted comparison false, so Clear is disabled.
    /// </summary>
    public bool CanClear => Model?.ActionList?.Count > 0;

    public bool CanModify => CanDelete;

    /// <summary>
    /// Command entry point that shares its work with Modify.
    /// </summary>
    public void ModifyAction()
    {
      Modify();
    }

    public void MoveUp()
    {
      // Both the action list and its Data list are moved by the same indices so their orders stay
      // matched; with index 2 the item goes to 1 in each. Callers rely on CanMoveUp to keep index
      // above 0.
      var index = Model.ActionList.IndexOf(CurrentItem);
      Model.ActionList.Move(index, index - 1);
      Model.ActionList.Data.Move(index, index - 1);
      NotifyOfPropertyChange(() => CanMoveUp);
      NotifyOfPropertyChange(() => CanMoveDown);
    }

    public void MoveDown()
    {
      // Mirrors MoveUp: index 1 moves to 2 in both lists, and CanMoveDown keeps index below Count
      // - 1.
      var index = Model.ActionList.IndexOf(CurrentItem);
      Model.ActionList.Move(index, index + 1);
      Model.ActionList.Data.Move(index, index + 1);
      NotifyOfPropertyChange(() => CanMoveUp);
      NotifyOfPropertyChange(() => CanMoveDown);
    }

    public void Copy()
    {
      ISwitchActionBase vm = null;
      var services = HmiServices.ProjectService.CurrentProject?.Services;
      // Without a project's services the copied actions cannot be loaded, so the method leaves the
      // list untouched.
      if(services == null||Model?.ActionList==null)
      {
        return;
      }
      // Each branch resolves a fresh info object of the same kind and loads it from Data.Clone();
      // the bit, word, data transfer and recipe kinds also take the device and address label
      // services, the window and function key kinds do not.
      if (CurrentItem is BitSwitchActionInfo bitAction)
      {
        var copy =
          _resolver.Resolve<BitSwitchActionInfo>().Load(bitAction.Data.Clone(), services.DeviceService,
            services.AddressLabelService);
        // Content is rebuilt from the loaded data and the copy is appended at the end of the list,
        // not next to the source.
        copy.Content = copy.GetContent();
        Model.ActionList.Add(copy);
        vm = copy;
      }
      else if (CurrentItem is WordSwitchActionInfo wordAction)
      {
        var copy =
          _resolver.Resolve<WordSwitchActionInfo>().Load(wordAction.Data.Clone(), services.DeviceService,
            services.AddressLabelService);
        copy.Content = copy.GetContent();
        Model.ActionList.Add(copy);
        vm = copy;
      }
      else if (CurrentItem is WindowOperSwitchActionInfo winAction)
      {
        var copy =
          _resolver.Resolve<WindowOperSwitchActionInfo>().Load(winAction.Data.Clone());
        copy.Content = copy.GetContent();
        Model.ActionList.Add(copy);
        vm = copy;
      }
      else if (CurrentItem is FunctionKeySwitchActionInfo funcAction)
      {
        var copy =
          _resolver.Resolve<FunctionKeySwitchActionInfo>().Load(funcAction.Data.Clone());
        copy.Content = copy.GetContent();
        Model.ActionList.Add(copy);
        vm = copy;
      }
      else if (CurrentItem is DataTransferSwitchActionInfo transAction)
      {
        var copy =
          _resolver.Resolve<DataTransferSwitchActionInfo>().Load(transAction.Data.Clone(), services.DeviceService,
            services.AddressLabelService);
        copy.Content = copy.GetContent();
        Model.ActionList.Add(copy);
        vm = copy;
      }
      else if (CurrentItem is RecipeTransferSwitchActionInfo formulAction)
      {
        var copy =
          _resolver.Resolve<RecipeTransferSwitchActionInfo>().Load(formulAction.Data.Clone(), services.DeviceService,
            services.AddressLabelService);
        copy.Content = copy.GetContent();
        Model.ActionList.Add(copy);
        vm = copy;
      }

      // If CurrentItem matched none of the six kinds, vm stays null and the selection is cleared.
      CurrentItem = vm;
      NotifyOfPropertyChange(() => CanMoveUp);
      NotifyOfPropertyChange(() => CanMoveDown);
      NotifyOfPropertyChange(() => CanCopy);
      NotifyOfPropertyChange(() => CanAdd);
    }

    public void Delete()
    {
      // The confirmation dialog defaults to No, so only an explicit Yes removes the selected
      // action.
      if (MessageService.Show(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPropertyViewModel_RemoveAction}"),
            ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.GraphLibViewModel_MessageBoxTitle}"), MessageBoxButton.YesNo,
            MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
      {
        // The index is taken before removal so the next selection can stay in place.
        var index = Model.ActionList.IndexOf(CurrentItem);
        Model.ActionList.Remove(CurrentItem);
        // The item that slid into the removed slot is selected, or the last one when the end was
        // removed: with 3 actions, deleting index 2 leaves Count 2, 2 is not below 2, so index 1
        // is chosen; an emptied list yields null.
        CurrentItem = index < Model.ActionList.Count
          ? Model.ActionList[index]
            : Model.ActionList.LastOrDefault();

        Notify();
      }
    }

    public void Clear()
    {
      if (MessageService.Show(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPropertyViewModel_Clear}"),
        ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.GraphLibViewModel_MessageBoxTitle}"), MessageBoxButton.YesNo,
        MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
      {
        // Clearing does not reset CurrentItem; CanDelete and the others still read false because
        // the list is empty.
        Model.ActionList.Clear();

        Notify();
      }
    }

    public void Modify()
    {

      var services = HmiServices.ProjectService.CurrentProject?.Services;

      // The editor receives the existing item itself, so changes made in the dialog act on the
      // listed action; the dialog's result is not checked and nothing is re-added.
      if (CurrentItem is BitSwitchActionInfo bitAction)
      {
        var vm = _resolver.Resolve<BitSwitchActionViewModel>();
        vm.Model = bitAction;
        _resolver.Resolve<IWindowManager>().ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings);
      }
      else if (CurrentItem is WordSwitchActionInfo wordAction)
      {
        var vm = _resolver.Resolve<WordSwitchActionViewModel>();
        vm.Model = wordAction;
        _resolver.Resolve<IWindowManager>().ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings);
      }
      else if (CurrentItem is WindowOperSwitchActionInfo winAction)
      {
        var vm = _resolver.Resolve<WindowOperSwitchActionViewModel>();
        vm.Model = winAction;
        _resolver.Resolve<IWindowManager>().ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings);
      }
      else if (CurrentItem is FunctionKeySwitchActionInfo funcAction)
      {
        var vm = _resolver.Resolve<FunctionKeyActionViewModel>();
        vm.Model = funcAction;
        _resolver.Resolve<IWindowManager>().ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings);
      }
      else if (CurrentItem is DataTransferSwitchActionInfo transAction)
      {
        var vm = _resolver.Resolve<DataTransferSwitchActionViewModel>();
        vm.Model = transAction;
        _resolver.Resolve<IWindowManager>().ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings);
      }
      else if (CurrentItem is RecipeTransferSwitchActionInfo formulAction)
      {
        var vm = _resolver.Resolve<RecipeTransferSwitchActionViewModel>();
        vm.Model = formulAction;
        _resolver.Resolve<IWindowManager>().ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings);
      }
    }

    /// <summary>
    /// Every command state is raised here because adds, deletes and clears can change all of them
    /// at once.
    /// </summary>
    private void Notify()
    {
      NotifyOfPropertyChange(() => CanMoveUp);
      NotifyOfPropertyChange(() => CanMoveDown);
      NotifyOfPropertyChange(() => CanCopy);
      NotifyOfPropertyChange(() => CanDelete);
      NotifyOfPropertyChange(() => CanModify);
      NotifyOfPropertyChange(() => CanClear);
      NotifyOfPropertyChange(() => CanAdd);

      // Re-runs the model's rules after the list changed so ValidationErrorMessages and related
      // state follow the new list.
      Model.CheckRule();
    }

    #region 位操作

    public void BitFunction()
    {
      // Bit actions need the project's device services for their default address, so nothing
      // happens without an open project.
      var services = HmiServices.ProjectService.CurrentProject?.Services;

      if (services == null) return;

      var vm = _resolver.Resolve<BitSwitchActionViewModel>();

      // Default bit action data; the user adjusts these values in the dialog before the action is
      // kept.
      var data = new BitSwitchActionData
      {
        Action = SwitchActionType.KeyDown,
        Function = SwitchFunctionType.Bit,
        FuncType = SwitchBitFuncType.On,
        PulseWidth = 2,
        Address = AddressData.CreateBit(services.DeviceService),
      };

      vm.Model = _resolver.Resolve<BitSwitchActionInfo>().Load(data, services.DeviceService,
          services.AddressLabelService);

      // Any result other than true, including a closed window, discards the prepared action
      // without touching the list.
      if (IoC.Get<IWindowManager>().ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings) != true)
        return;

      // The action is read back from vm.Model after the dialog so it carries the user's edits.
      var bitAction = vm.Model;
      Model.ActionList.Add(bitAction);
      CurrentItem = vm.Model;
      Notify();
    }

    #endregion 位操作

    #region 字操作

    public void WordFunction()
    {
      // Without project services no word address can be created, so the method returns before
      // resolving anything.
      var services = HmiServices.ProjectService.CurrentProject?.Services;

      if (services == null) return;

      var vm = _resolver.Resolve<WordSwitchActionViewModel>();
      var data = new WordSwitchActionData
      {
        Action = SwitchActionType.KeyDown,
        Function = SwitchFunctionType.Word,
        Usage = new WordSwitchActionUsageData(WordSwitchActionUsageDto.Default()),
        Address = AddressData.CreateWord(services.DeviceService, DataType.Binary16, true),
      };

      vm.Model = _resolver.Resolve<WordSwitchActionInfo>().Load(data, services.DeviceService,
          services.AddressLabelService);
      // Attached before the dialog opens so a device change made while editing can adjust the
      // address at once.
      vm.Model.ChildChanged += Model_ChildChanged;
      if (IoC.Get<IWindowManager>().ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings) != true)
        return;

      var wordAction = vm.Model;
      Model.ActionList.Add(wordAction);
      CurrentItem = wordAction;

      Notify();
    }

    /// <summary>
    /// Acts only on property changes of items, which carry PropertyChangedArgs, and only when the
    /// sender is a word action.
    /// </summary>
    private void Model_ChildChanged(object sender, ChildChangedEventArgs e)
    {
        if (e.PropertyChangedArgs != null)
        {
          if (sender is WordSwitchActionInfo vm)
          {
              // When the chosen device changes to an Opo device, the address is forced to Binary16
              // with length 1. Other device types keep their settings.
              if (e.PropertyChangedArgs.PropertyName == "DeviceId")
              {
                  var deviceCollection = Model.DeviceService.ObservableDevices;
                  var deviceId = vm.Address.Data.Raw.DeviceId;
                  // Looks the device up by the id now stored in the action's address; if no device
                  // matches, FirstOrDefault gives null and the address is left as is.
                  var targetDevice =
                      deviceCollection.FirstOrDefault(x => x.Id == vm.Address.Data.Raw.DeviceId);

                  if (targetDevice is { } device)
                      if (device.DeviceType == DeviceType.OPC)
                      {
                          vm.Address.DataType = DataType.Binary16;
                          vm.Address.AddressLength = 1;
                      }
              }
          }
      }
    }

    #endregion 字操作

    #region 开窗操作

    public void WindowFunction()
    {
      // Window actions are built from a default DTO and need no project services, so this method
      // has no services check.
      var vm = _resolver.Resolve<WindowOperSwitchActionViewModel>();
      vm.Model = _resolver.Resolve<WindowOperSwitchActionInfo>().Load(new WindowOperSwitchActionData(WindowOperSwitchActionDto.Default()));
      // Preselects the first available window key so the new action refers to an existing window;
      // with none, the default from the DTO stays.
      if (vm.WindowsNumberCollection.Any())
      {
        vm.Model.Window = vm.WindowsNumberCollection.First().Key;
      }

      if (IoC.Get<IWindowManager>().ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings) != true)
        return;

      var windowAction = vm.Model;
      Model.ActionList.Add(windowAction);
      CurrentItem = vm.Model;
      Notify();
    }

    #endregion 开窗操作

    #region 功能键

    public void FKeyFunction()
    {
      // Function key actions also load from a default DTO without device or address services.
      var vm = _resolver.Resolve<FunctionKeyActionViewModel>();
      vm.Model =
        _resolver.Resolve<FunctionKeySwitchActionInfo>().Load(
          new FunctionKeySwitchActionData(FunctionKeySwitchActionDto.Default()));

      // A cancelled dialog leaves the list and selection unchanged.
      if (IoC.Get<IWindowManager>().ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings) != true) return;
      var funcAction = vm.Model;
      Model.ActionList.Add(funcAction);
      CurrentItem = vm.Model;

      Notify();
    }

    #endregion 功能键

    #region 数据转送

    public void DataTransFunction()
    {
      // Both transfer addresses are created from the device service, so no project means no
      // action.
      var services = HmiServices.ProjectService.CurrentProject?.Services;

      if (services == null) return;

      var vm = _resolver.Resolve<DataTransferSwitchActionViewModel>();
      // The transfer amount starts as a constant variable of 1, and source and target get UInt16
      // word addresses.
      var data = new DataTransferSwitchActionData
      {
        Action = SwitchActionType.KeyDown,
        Function = SwitchFunctionType.DataTransfer,
        TransferDataType = SwitchDataTransferDataType.Word,
        TransferCapacity = new VariableData(new VariableDto
        {
          VariableType = VariableTypeDto.Constant,
          Constant = 1
        }),
        TransportDataType = TransferDataType.Int,
        SourceAddress = AddressData.CreateWord(services.DeviceService, DataType.UInt16, true),
        TargetAddress = AddressData.CreateWord(services.DeviceService, DataType.UInt16, true)
      };
      vm.Model = _resolver.Resolve<DataTransferSwitchActionInfo>().Load(data, services.DeviceService,
         services.AddressLabelService);

      // As with the other kinds, only a true dialog result adds the action.
      if (IoC.Get<IWindowManager>().ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings) != true)
        return;

      var transAction = vm.Model;
      Model.ActionList.Add(transAction);
      CurrentItem = vm.Model;
      Notify();
    }

    #endregion 数据转送

    #region 配方转送

    public void FormulaTransfer()
    {
      // The notify address and the default address both need the device service, so the method
      // stops without a project.
      var services = HmiServices.ProjectService.CurrentProject?.Services;

      if (services == null) return;
      // The editor is resolved before the data so its FormulaCollection can supply the first
      // recipe key as the default; with an empty collection the id falls back to Guid.Empty.
      var vm = _resolver.Resolve<RecipeTransferSwitchActionViewModel>();
      var data = new RecipeTransferSwitchActionData
      {
        Action = SwitchActionType.KeyDown,
        Function = SwitchFunctionType.FormulaTransfer,
        FormulaTransfer = SwitchFormulaTransferType.Download,
        RecipeId = vm.FormulaCollection.FirstOrDefault()?.Key ?? Guid.Empty,
        Address = AddressData.CreateWord(services.DeviceService, DataType.UInt16, true),
        IsNotifyAddress = false
      };

      vm.Model = _resolver.Resolve<RecipeTransferSwitchActionInfo>().Load(data, services.DeviceService,
        services.AddressLabelService);

      // The recipe action is appended and selected only after the dialog confirms.
      if (IoC.Get<IWindowManager>().ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings) != true)
        return;

      var formulAction = vm.Model;
      Model.ActionList.Add(formulAction);
      CurrentItem = vm.Model;
      Notify();
    }

    #endregion 配方转送


    /// <summary>
    /// Two shapes of context are accepted: a leading identity frame, which must be Actions and is
    /// handed to LocatingHelper with this screen, or an index frame followed by an identity frame
    /// naming the action kind.
    /// </summary>
    public System.Threading.Tasks.Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token,
        Action<Error> errorCallback)
    {
        ISwitchActionBase item;
        try
        {
            #region nestedLocating

            // A context with no frames at all throws, and the catch below turns it into a null
            // result.
            if (!locatingContext.HasFrame)
            {
                throw new NotExpectedLocationFrameException("switch setting with condition should have frames.");
            }
            if (locatingContext.TryPeek<IdentityLocationFrame>())
            {
                var identityFrame = locatingContext.Peek<IdentityLocationFrame>();
                if (identityFrame == SwitchSettingsLocationTable.Actions)
                {
                    return
                        LocatingHelper.LocateOnViewAttached(locatingContext, token, errorCallback, this);
                }
                throw new NotRecognizedLocationFrameException(identityFrame);
            }
            #endregion

            // The index selects the action; an index outside the list throws in the indexer and
            // ends in the same catch.
            var indexFrame = locatingContext.Dequeue<IndexLocationFrame>();

            SelectedIndex = indexFrame.Index;

            item = Model.ActionList[SelectedIndex];

            var frame = locatingContext.Dequeue<IdentityLocationFrame>();

            // Each branch runs on the message loop, resolves the matching editor, binds the
            // indexed action with an as cast, which gives null when the kind differs, and passes
            // the rest of the context to the editor's own Locate.
            if (frame == SwitchSettingsLocationTable.Bit)
            {
                return MessageLoop.InvokeAsync(() =>
                {
                    var vm = _resolver.Resolve<BitSwitchActionViewModel>();
                    vm.Model = item as BitSwitchActionInfo;
                    // The modal dialog is queued rather than shown inline, so the lambda goes on
                    // to vm.Locate and returns its task instead of waiting for the dialog to
                    // close.
                    MessageLoop.InvokeAsyncAndForget(() =>
                        IoC.Get<IWindowManager>().ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings));
                    return vm.Locate(locatingContext, token, errorCallback);
                });
            }
            if (frame == SwitchSettingsLocationTable.Word)
            {
                return
                    MessageLoop.InvokeAsync(() =>
                    {
                        var vm = _resolver.Resolve<WordSwitchActionViewModel>();
                        vm.Model = item as WordSwitchActionInfo;
                        MessageLoop.InvokeAsyncAndForget(() =>
                            IoC.Get<IWindowManager>().ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings));
                        return vm.Locate(locatingContext, token, errorCallback);
                    });
            }
            if (frame == SwitchSettingsLocationTable.Window)
            {
                return MessageLoop.InvokeAsync(() =>
                {
                    var vm = _resolver.Resolve<WindowOperSwitchActionViewModel>();
                    vm.Model = item as WindowOperSwitchActionInfo;
                    MessageLoop.InvokeAsyncAndForget(() =>
                        IoC.Get<IWindowManager>().ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings));
                    return vm.Locate(locatingContext, token, errorCallback);
                });
            }
            if (frame == SwitchSettingsLocationTable.Key)
            {
                return MessageLoop.InvokeAsync(() =>
                {
                    var vm = _resolver.Resolve<FunctionKeyActionViewModel>();
                    vm.Model = item as FunctionKeySwitchActionInfo;
                    MessageLoop.InvokeAsyncAndForget(() =>
                        IoC.Get<IWindowManager>().ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings));
                    return vm.Locate(locatingContext, token, errorCallback);
                });
            }
            if (frame == SwitchSettingsLocationTable.DataTransfer)
            {
                return MessageLoop.InvokeAsync(() =>
                {
                    var vm = _resolver.Resolve<DataTransferSwitchActionViewModel>();
                    vm.Model = item as DataTransferSwitchActionInfo;
                    MessageLoop.InvokeAsyncAndForget(() =>
                        IoC.Get<IWindowManager>().ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings));
                    return vm.Locate(locatingContext, token, errorCallback);
                });
            }
            if (frame == SwitchSettingsLocationTable.FormulaTransfer)
            {
                return MessageLoop.InvokeAsync(() =>
                {
                    var vm = _resolver.Resolve<RecipeTransferSwitchActionViewModel>();
                    vm.Model = item as RecipeTransferSwitchActionInfo;
                    MessageLoop.InvokeAsyncAndForget(() =>
                        IoC.Get<IWindowManager>().ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings));
                    return vm.Locate(locatingContext, token, errorCallback);
                });
            }

            // A second frame that names none of the six kinds throws and is caught below.
            throw new NotRecognizedLocationFrameException(frame);
        }
        catch (Exception)
        {
            // Every exception in this method, including unmatched frames, ends here; the caller
            // receives null instead of a task or an exception.
            return null;
        }
    }

    #region HelpContextKey
/// <summary>
/// Fixed key returned for help lookup for this screen.
/// </summary>
private const string HelpContextKeySwitch = "Switch";
    public string HelpContextKey => HelpContextKeySwitch;
    #endregion
  }
}

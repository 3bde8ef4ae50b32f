/*
 * A dialog conductor that edits a function-key switch action and shows one child editor for the
 * selected function: keyboard, macro, system or print. ActiveView resolves a fresh child, gives it
 * the matching part of the model and activates it. It runs at initialization and again whenever
 * the model's Function property changes. Edits fall inside a transaction that is committed when
 * the dialog closes with a true result, or disposed otherwise with the model reloaded.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.View;
using Reversible;

namespace FenviDor.Hmi.Components.Parts.Switch.FunctionKeyAction
{
  public sealed class FunctionKeyActionViewModel :
    ConductorDialog<object, FunctionKeySwitchActionInfo>.Collection.OneActive, ILocator
  {
    private readonly IDependencyResolver _resolver;
    /// <summary>
    /// Begun in OnInitialize and ended only when the dialog closes; it is null before
    /// initialization.
    /// </summary>
    private Transaction _transaction;

    public FenviDor.Components.Parts.SwitchPart.SwitchActionTypeCollection SwitchActionTypeCollection { get; }

    public SwitchFunctionTypeCollection SwitchFunctionTypeCollection { get; }

    private KeyboardFuncActionViewModel _keyboardFuncActionView;

    public KeyboardFuncActionViewModel KeyboardFuncActionView
    {
      get { return _keyboardFuncActionView; }
      set
      {
        if (Equals(value, _keyboardFuncActionView)) return;
        _keyboardFuncActionView = value;
        NotifyOfPropertyChange(() => KeyboardFuncActionView);
      }
    }

    public FenviDor.Hmi.Components.Common.Macro.MacroSelectorViewModel MacroSelectorView { get; set; }

    public SystemFuncActionViewModel SystemFuncActionView { get; set; }

    public PrintFuncActionViewModel PrintFuncActionView { get; set; }

    public FunctionKeyActionViewModel(IDependencyResolver resolver)
    {
      DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.FunctionProperty}");

      _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));

      SwitchActionTypeCollection = FenviDor.Components.Parts.SwitchPart.SwitchActionTypeCollection.Fetch();
      SwitchFunctionTypeCollection = SwitchFunctionTypeCollection.Fetch();
    }

    protected override void OnInitialize()
    {
      base.OnInitialize();

      ActiveView();

      // Started after the first ActiveView call, so setting up the initial child happens before
      // the transaction begins.
      _transaction = Transaction.Begin("KeySwitch", false);
    }

    protected override void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      base.ModelOnPropertyChanged(sender, e);

      if (e.PropertyName == FunctionKeySwitchActionInfo.FunctionProperty.Name) ActiveView();
    }

    private void ActiveView()
    {
      // With no model, the switch matches no case and no child is activated; a function outside
      // these four cases is ignored in the same way.
      switch (Model?.Function)
      {
        case SwitchFunctionType.Keyboard:
          KeyboardFuncActionView = _resolver.Resolve<KeyboardFuncActionViewModel>();
          KeyboardFuncActionView.Model = Model.KeyboardFunc;
          ActivateItem(KeyboardFuncActionView);
          break;
        case SwitchFunctionType.Macro:
          MacroSelectorView = _resolver.Resolve<FenviDor.Hmi.Components.Common.Macro.MacroSelectorViewModel>();
          MacroSelectorView.SelectedMacro = Model.MacroFunc.Macro;
          // The macro selector is given a copy of the macro rather than the model, so its
          // SelectedMacro is written back through this handler.
          MacroSelectorView.PropertyChanged += MacroSelectorView_PropertyChanged;
          ActivateItem(MacroSelectorView);
          break;
        case SwitchFunctionType.System:
          SystemFuncActionView = _resolver.Resolve<SystemFuncActionViewModel>();
          SystemFuncActionView.Model = Model.SystemFunc;
          ActivateItem(SystemFuncActionView);
          break;
        case SwitchFunctionType.Print:
          PrintFuncActionView = _resolver.Resolve<PrintFuncActionViewModel>();
          PrintFuncActionView.Model = Model.Print;
          ActivateItem(PrintFuncActionView);
          break;
      }
    }

    private void MacroSelectorView_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // An empty property name is the INotifyPropertyChanged signal that every property may have
      // changed, so it also triggers the write-back.
      if (e.PropertyName == nameof(MacroSelectorView.SelectedMacro) || e.PropertyName == string.Empty)
        if (Model?.MacroFunc != null)
          Model.MacroFunc.Macro = MacroSelectorView.SelectedMacro;
    }

    protected override void OnDeactivate(bool close)
    {
      base.OnDeactivate(close);

      // Deactivation without closing leaves the transaction open.
      if (close)
      {
        if (DialogResult == true)
        {
          if (Model?.Function == SwitchFunctionType.Macro && MacroSelectorView != null)
            MacroSelectorView.PropertyChanged -= MacroSelectorView_PropertyChanged;
          _transaction.Commit();
        }
        else
        {
          // A DialogResult of false or null disposes the transaction without committing it and
          // then reloads the model.
          _transaction.Dispose();

          Model?.Reload();
        }
      }

      // Content is recomputed on every deactivation, whether the dialog committed, cancelled or
      // only lost activation.
      Model.Content = Model.GetContent();
    }

    public string HelpContextKey => "FunctionKeySwitch";

    #region Implementation of ILocator

    public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
    {
      // Locating is handed to LocatingHelper together with this view model rather than being
      // resolved here.
      return LocatingHelper.LocateOnViewAttached(locatingContext, token, errorCallback, this);
    }

    #endregion
  }
}

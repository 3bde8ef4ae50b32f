/*
 * Shows the settings editor that matches a word switch action's function type, and routes locating
 * requests down to it. On initialize and whenever the model's FuncType changes, ActiveView
 * resolves a fresh child view model from the resolver, hands it the matching part of the model,
 * stores it in its property and makes it the conductor's active item. UpdateDatatype pushes a new
 * data type into the value fields of the current function's model part, or into the built bitwise
 * and logic views. It also records the type in CurrentDataType, which ActiveView later reads for
 * the bitwise digit limit. Locate reads one identity frame and forwards the rest of the context to
 * the child view that frame names.
 */
using System;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

using Caliburn.Micro;

using FenviDor.Hmi.Locating;

namespace FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction
{
  public class WordSwitchActionUsageViewModel :
    FenviDor.View.ConductorWithModel<object, WordSwitchActionUsageInfo>.Collection.OneActive,
    ILocator
  {
    /// <summary>
    /// Source of the child view models; each ActiveView call resolves a new instance from it.
    /// </summary>
    readonly Torvoto.Infrastructure.IDependencyResolver _resolver;

    /// <summary>
    /// Set by UpdateDatatype and read by ActiveView for the bitwise digit limit; null until
    /// UpdateDatatype first runs.
    /// </summary>
    public DataType? CurrentDataType { get; set; }

    /// <summary>
    /// Each of the five child view properties holds the last view ActiveView built for that kind; a
    /// function type change replaces only the matching one, so the others keep their older
    /// instances for UpdateDatatype and Locate.
    /// </summary>
    private ManualCalculateOperationViewModel _manualCaculateView;
    public ManualCalculateOperationViewModel ManualCaculateView
    {
      get => _manualCaculateView;
      set
      {
        // Assigning the same instance again raises no change notice; the other four view
        // properties follow the same pattern.
        if (Equals(value, _manualCaculateView))
          return;
        _manualCaculateView = value;
        NotifyOfPropertyChange(() => ManualCaculateView);
      }
    }

    private AutoCaculateOperationViewModel _autoCaculateView;
    public AutoCaculateOperationViewModel AutoCaculateView
    {
      get => _autoCaculateView;
      set
      {
        if (Equals(value, _autoCaculateView))
          return;
        _autoCaculateView = value;
        NotifyOfPropertyChange(() => AutoCaculateView);
      }
    }

    private ConstSetOperationViewModel _constSetView;
    public ConstSetOperationViewModel ConstSetView
    {
      get => _constSetView;
      set
      {
        if (Equals(value, _constSetView))
          return;
        _constSetView = value;
        NotifyOfPropertyChange(() => ConstSetView);
      }
    }

    private BitCaculateOperationViewModel _bitCaculateView;
    public BitCaculateOperationViewModel BitCaculateView
    {
      get => _bitCaculateView;
      set
      {
        if (Equals(value, _bitCaculateView))
          return;
        _bitCaculateView = value;
        NotifyOfPropertyChange(() => BitCaculateView);
      }
    }

    private LogicCaculateOperationViewModel _logicCaculateView;
    public LogicCaculateOperationViewModel LogicCaculateView
    {
      get => _logicCaculateView;
      set
      {
        if (Equals(value, _logicCaculateView))
          return;
        _logicCaculateView = value;
        NotifyOfPropertyChange(() => LogicCaculateView);
      }
    }

    /// <summary>
    /// Choices for the function type, loaded once in the constructor.
    /// </summary>
    public FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeCollection SwitchWordFuncTypeCollection { get; private set; }

    public WordSwitchActionUsageViewModel(Torvoto.Infrastructure.IDependencyResolver resolver)
    {
      _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
      // Filled here, before the view is bound: the property raises no change notice.
      SwitchWordFuncTypeCollection = FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeCollection.Fetch();
    }

    protected override void ModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      base.ModelOnPropertyChanged(sender, e);

      // Only a FuncType change rebuilds the child view; other model changes get just the base
      // handling.
      if (e.PropertyName == WordSwitchActionUsageInfo.FuncTypeProperty.Name)
      {
        ActiveView();
      }
    }

    protected override void OnInitialize()
    {
      base.OnInitialize();

      // Builds the child view for the function type the model holds at start; later changes arrive
      // through ModelOnPropertyChanged.
      ActiveView();
    }

    void ActiveView()
    {
      // Manual, auto and constant views each serve two function types and get FuncType to tell
      // them apart; bitwise and logic have one view each. A FuncType outside these cases leaves
      // the current active item in place.
      switch (Model.FuncType)
      {
        case Components.Parts.SwitchPart.SwitchWordFuncType.Increase:
        case Components.Parts.SwitchPart.SwitchWordFuncType.Decrease:
          ManualCaculateView = _resolver.Resolve<ManualCalculateOperationViewModel>();
          ManualCaculateView.Model = Model.ManualCaculate;
          ManualCaculateView.FuncType = Model.FuncType;
          ActivateItem(ManualCaculateView);
          break;
        case Components.Parts.SwitchPart.SwitchWordFuncType.Add:
        case Components.Parts.SwitchPart.SwitchWordFuncType.Subtract:
          AutoCaculateView = _resolver.Resolve<AutoCaculateOperationViewModel>();
          AutoCaculateView.Model = Model.AutoCaculate;
          AutoCaculateView.FuncType = Model.FuncType;
          ActivateItem(AutoCaculateView);
          break;
        case Components.Parts.SwitchPart.SwitchWordFuncType.Constant:
        case Components.Parts.SwitchPart.SwitchWordFuncType.ASCII:
          ConstSetView = _resolver.Resolve<ConstSetOperationViewModel>();
          ConstSetView.Model = Model.ConstSet;
          ConstSetView.FuncType = Model.FuncType;
          ActivateItem(ConstSetView);
          break;
        case Components.Parts.SwitchPart.SwitchWordFuncType.Bitwise:
          BitCaculateView = _resolver.Resolve<BitCaculateOperationViewModel>();
          // The digit limit is 10 when the recorded type is Double and 5 otherwise, including when
          // no type has been recorded yet.
          BitCaculateView.Maximum = CurrentDataType == DataType.Double ? 10 : 5;
          BitCaculateView.Model = Model.BitCaculate;
          ActivateItem(BitCaculateView);
          break;
        case Components.Parts.SwitchPart.SwitchWordFuncType.Logic:
          LogicCaculateView = _resolver.Resolve<LogicCaculateOperationViewModel>();
          LogicCaculateView.Model = Model.LogicCaculate;
          // The data type comes from the parent action's address; if the parent is not a
          // WordSwitchActionInfo, the view's DataType is left unset.
          var datatype = (Model.Parent as WordSwitchActionInfo)?.Address.DataType;
          if (datatype != null)
            LogicCaculateView.DataType = datatype.Value;
          ActivateItem(LogicCaculateView);
          break;
      }
    }

    /// <summary>
    /// Updates only the fields belonging to the current function type, so settings kept for other
    /// types retain their previous data type.
    /// </summary>
    public void UpdateDatatype(DataType dateType)
    {
      CurrentDataType = dateType;
      switch (Model.FuncType)
      {
        // Increase and Decrease retype the step value and whichever limits exist; Add and Subtract
        // do the same on the manual part nested in the auto settings.
        case Components.Parts.SwitchPart.SwitchWordFuncType.Increase:
          Model.ManualCaculate.PluseWith.DataType = dateType;
          if (Model.ManualCaculate.UpperLimit != null) Model.ManualCaculate.UpperLimit.DataType = dateType;
          if (Model.ManualCaculate.LowerLimit != null) Model.ManualCaculate.LowerLimit.DataType = dateType;
          break;
        case Components.Parts.SwitchPart.SwitchWordFuncType.Decrease:
          Model.ManualCaculate.PluseWith.DataType = dateType;
          if (Model.ManualCaculate.LowerLimit != null) Model.ManualCaculate.LowerLimit.DataType = dateType;
          if (Model.ManualCaculate.UpperLimit != null) Model.ManualCaculate.UpperLimit.DataType = dateType;
          break;
        case Components.Parts.SwitchPart.SwitchWordFuncType.Add:
          Model.AutoCaculate.ManualCaculate.PluseWith.DataType = dateType;
          if (Model.AutoCaculate.ManualCaculate.UpperLimit != null) Model.AutoCaculate.ManualCaculate.UpperLimit.DataType = dateType;
          if (Model.AutoCaculate.ManualCaculate.LowerLimit != null) Model.AutoCaculate.ManualCaculate.LowerLimit.DataType = dateType;
          break;
        case Components.Parts.SwitchPart.SwitchWordFuncType.Subtract:
          Model.AutoCaculate.ManualCaculate.PluseWith.DataType = dateType;
          if (Model.AutoCaculate.ManualCaculate.LowerLimit != null) Model.AutoCaculate.ManualCaculate.LowerLimit.DataType = dateType;
          if (Model.AutoCaculate.ManualCaculate.UpperLimit != null) Model.AutoCaculate.ManualCaculate.UpperLimit.DataType = dateType;
          break;
        case Components.Parts.SwitchPart.SwitchWordFuncType.Constant:
          Model.ConstSet.ConstSet.DataType = dateType;
          break;
        case Components.Parts.SwitchPart.SwitchWordFuncType.ASCII:
          // ASCII stores words whatever type is passed, then calls SetWordCount on the constant
          // view.
          Model.ConstSet.ConstSet.DataType = DataType.Word;
          ConstSetView.SetWordCount();
          break;
        case Components.Parts.SwitchPart.SwitchWordFuncType.Logic:
          // Logic and bitwise change only their views, and only once such a view has been built.
          if (LogicCaculateView != null)
            LogicCaculateView.DataType = dateType;
          break;
        case Components.Parts.SwitchPart.SwitchWordFuncType.Bitwise:
          if (BitCaculateView != null)
          {
            BitCaculateView.Maximum = dateType == DataType.Double ? 10 : 5;
            // A digit above the new limit resets to 1: digit 8 with limit 5, after leaving Double,
            // becomes 1, while 3 stays 3.
            BitCaculateView.Model.BitwiseDigit = BitCaculateView.Model.BitwiseDigit > BitCaculateView.Maximum ? 1 : BitCaculateView.Model.BitwiseDigit;
          }
          break;
      }
    }

    /// <summary>
    /// Consumes exactly one frame and hands the remaining context to the chosen child view, which
    /// resolves any deeper frames.
    /// </summary>
    public Task Locate(Hmi.Locating.LocatingContext locatingContext,
      CancellationToken token, Action<Asynchronous.Error> errorCallback)
    {
      if (!locatingContext.HasFrame)
        throw new FenviDor.Locating.NotExpectedLocationFrameException("word switch action usages should have frames.");

      // A frame matching none of the four table entries raises NotRecognizedLocationFrameException
      // after it has been dequeued.
      var frame = locatingContext.Dequeue<FenviDor.Locating.IdentityLocationFrame>();
      if (frame == Models.Components.Parts.SwitchNew.SwitchSettingsLocationTable.ManualCaculate)
      {
        return ManualCaculateView.Locate(locatingContext, token, errorCallback);
      }
      else if (frame == Models.Components.Parts.SwitchNew.SwitchSettingsLocationTable.AutoCaculate)
      {
        return AutoCaculateView.Locate(locatingContext, token, errorCallback);
      }
      else if (frame == Models.Components.Parts.SwitchNew.SwitchSettingsLocationTable.ConstSet)
      {
        return ConstSetView.Locate(locatingContext, token, errorCallback);
      }
      else if (frame == Models.Components.Parts.SwitchNew.SwitchSettingsLocationTable.LogicCaculate)
      {
        return LogicCaculateView.Locate(locatingContext, token, errorCallback);
      }
      else throw new FenviDor.Locating.NotRecognizedLocationFrameException(frame);
    }
  }
}

/*
 * Wraps a function-key switch action's data as a CSLA business object and builds a display label
 * for it. Load copies the execution condition, action type and function kind from the data,
 * attaches the one child action info matching that kind, and then computes Content with
 * GetContent. FunctionRule runs when Function is set. It gives the newly chosen kind's child
 * either its earlier object or a fresh default, keeps the other kinds' current children in the
 * _pre fields, and sets those three properties to null. Child infos are always created through the
 * injected resolver.
 */
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;
using System;
using System.Linq;

namespace FenviDor.Hmi.Components.Parts.Switch.FunctionKeyAction {
  
  public class FunctionKeySwitchActionInfo
    : SwitchActionBaseInfo<FunctionKeySwitchActionInfo, FunctionKeySwitchActionData> {
    public static readonly Csla.PropertyInfo<SwitchExecutionConditionType> ExecutionConditionProperty =
      RegisterProperty<SwitchExecutionConditionType>(c => c.ExecutionCondition);

    public override SwitchExecutionConditionType ExecutionCondition {
      get { return GetProperty(ExecutionConditionProperty); }
      set { SetProperty(ExecutionConditionProperty, value); }
    }

    public static readonly Csla.PropertyInfo<SwitchActionType> ActionProperty =
      RegisterProperty<SwitchActionType>(c => c.Action);

    public override SwitchActionType Action {
      get { return GetProperty(ActionProperty); }
      set { SetProperty(ActionProperty, value); }
    }

    public static readonly Csla.PropertyInfo<SwitchFunctionType> FunctionProperty =
      RegisterProperty<SwitchFunctionType>(c => c.Function);

    public override SwitchFunctionType Function {
      get { return GetProperty(FunctionProperty); }
      set { SetProperty(FunctionProperty, value); }
    }

    /// <summary>
    /// Registered as a child relationship, so CSLA treats the assigned KeyboardFuncActionInfo as a
    /// child of this object. The other three function child properties below are registered the
    /// same way.
    /// </summary>
    public static readonly Csla.PropertyInfo<KeyboardFuncActionInfo> KeyboardFuncProperty 
      = RegisterProperty<KeyboardFuncActionInfo>(
      a => a.KeyboardFunc, Csla.RelationshipTypes.Child);


    /// <summary>
    /// Null whenever Function is not Keyboard once FunctionRule has run. Load also leaves it null
    /// if the data carries no keyboard function.
    /// </summary>
    [CanBeNull]
    public KeyboardFuncActionInfo KeyboardFunc {
      get { return GetProperty(KeyboardFuncProperty); }
      set { SetProperty(KeyboardFuncProperty, value); }
    }

    public static readonly Csla.PropertyInfo<MacroFunActionInfo> MacroFuncProperty
      = RegisterProperty<MacroFunActionInfo>(
        a => a.MacroFunc, Csla.RelationshipTypes.Child);


    [CanBeNull]
    public MacroFunActionInfo MacroFunc {
      get { return GetProperty(MacroFuncProperty); }
      set { SetProperty(MacroFuncProperty, value); }
    }

    public static readonly Csla.PropertyInfo<SystemFuncActionInfo> SystemFuncProperty
     = RegisterProperty<SystemFuncActionInfo>(
       a => a.SystemFunc, Csla.RelationshipTypes.Child);


    [CanBeNull]
    public SystemFuncActionInfo SystemFunc {
      get { return GetProperty(SystemFuncProperty); }
      set { SetProperty(SystemFuncProperty, value); }
    }

    public static readonly Csla.PropertyInfo<PrintFuncActionInfo> PrintFuncProperty
     = RegisterProperty<PrintFuncActionInfo>(
       a => a.Print, Csla.RelationshipTypes.Child);


    [CanBeNull]
    public PrintFuncActionInfo Print {
      get { return GetProperty(PrintFuncProperty); }
      set { SetProperty(PrintFuncProperty, value); }
    }

    /// <summary>
    /// The resolver is required because both Load and FunctionRule create child infos through it.
    /// </summary>
    public FunctionKeySwitchActionInfo([NotNull] IDependencyResolver resolver) {
      _resolver = resolver ?? throw new ArgumentNullException("resolver");
    }

    /// <summary>
    /// Rebuilds every property from the current Data. Raising an unknown-property change afterwards
    /// tells bound views to re-read all properties, not just one.
    /// </summary>
    public void Reload() {
      Load(Data);
      OnUnknownPropertyChanged();
    }

    /// <summary>
    /// Returns this, so callers can write resolver.Resolve&lt;T&gt;().Load(data) in one expression,
    /// as this class does for its own children.
    /// </summary>
    public FunctionKeySwitchActionInfo Load([NotNull] FunctionKeySwitchActionData data) {
      Data = data ?? throw new ArgumentNullException(nameof(data));
      // BypassPropertyChecks stops business rules from running during these assignments. Without
      // it, setting Function would fire FunctionRule, which would swap in default children and
      // clear sibling children before the loaded child could be attached.
      using (BypassPropertyChecks) {
        ExecutionCondition = data.ExecutionCondition;
        Action = data.Action;
        Function = data.Function;

        // Only the child for data.Function is attached. If that child is null in the data, the
        // property keeps whatever it held before. The other three child properties are not touched
        // here.
        switch (data.Function) {
          case SwitchFunctionType.Keyboard:
            if (data.KeyboardFunc != null) {
              KeyboardFunc = _resolver.Resolve<KeyboardFuncActionInfo>().Load(data.KeyboardFunc);
            }
            break;
          case SwitchFunctionType.Macro:
            if (data.MacroFunc != null) {
              MacroFunc = _resolver.Resolve<MacroFunActionInfo>().Load(data.MacroFunc);
            }
            break;
          case SwitchFunctionType.System:
            if (data.SystemFunc != null) {
              SystemFunc = _resolver.Resolve<SystemFuncActionInfo>().Load(data.SystemFunc);
            }
            break;
          case SwitchFunctionType.Print:
            if (data.Print != null) {
              Print = _resolver.Resolve<PrintFuncActionInfo>().Load(data.Print);
            }
            break;
        }

        // Computed last because GetContent reads the child that the switch above has just
        // assigned.
        Content = GetContent();
      }
      return this;
    }

    protected override void AddBusinessRules() {
      base.AddBusinessRules();

      // Registers FunctionRule, which keeps the child properties in step with Function.
      BusinessRules.AddRule(new FunctionRule());
    }

    /// <summary>
    /// Runs only as the primary rule for FunctionProperty. It is neither triggered as an affected
    /// property of other rules nor run by CheckRules. The four child properties are declared as
    /// affected by it.
    /// </summary>
    private class FunctionRule : Csla.Rules.PropertyRule {
      public FunctionRule()
        : base(FunctionProperty) {
        CanRunAsAffectedProperty = false;
        CanRunInCheckRules = false;

        AffectedProperties.Add(KeyboardFuncProperty);
        AffectedProperties.Add(MacroFuncProperty);
        AffectedProperties.Add(SystemFuncProperty);
        AffectedProperties.Add(PrintFuncProperty);
      }

      /// <summary>
      /// Worked example: when Function changes from Keyboard to Macro, MacroFunc receives
      /// _preMacroFun, or a newly loaded default if that is null. The current KeyboardFunc,
      /// SystemFunc and Print are copied into their _pre fields, and those three properties are
      /// then set to null. Changing back to Keyboard later restores the saved _preKeyboardFun
      /// instead of creating a default.
      /// </summary>
      protected override void Execute(Csla.Rules.RuleContext context) {
        var target = (FunctionKeySwitchActionInfo)context.Target;
        switch (target.Function) {
          case SwitchFunctionType.Keyboard:
            // The new kind's child is set first. The three sibling children are read into the _pre
            // fields before they are nulled, so their values are captured before the clearing
            // step.
            target.AddOutValueAndSyncData(context, KeyboardFuncProperty, target._preKeyboardFun
                      ?? target._resolver.Resolve<KeyboardFuncActionInfo>().Load(
                           new KeyboardFuncActionData(KeyboardFuncActionDto.Default()))
            );

            target._preMacroFun = target.MacroFunc;
            target._preSystemFun = target.SystemFunc;
            target._prePrintFun = target.Print;

            target.AddOutValueAndSyncData(context, MacroFuncProperty, null);
            target.AddOutValueAndSyncData(context, SystemFuncProperty, null);
            target.AddOutValueAndSyncData(context, PrintFuncProperty, null);
            break;
          case SwitchFunctionType.Macro:
            target.AddOutValueAndSyncData(context, MacroFuncProperty, target._preMacroFun
                      ?? target._resolver.Resolve<MacroFunActionInfo>().Load(
                           new MacroFunActionData(MacroFunActionDto.Default()))
            );

            target._preKeyboardFun = target.KeyboardFunc;
            target._preSystemFun = target.SystemFunc;
            target._prePrintFun = target.Print;

            target.AddOutValueAndSyncData(context, KeyboardFuncProperty, null);
            target.AddOutValueAndSyncData(context, SystemFuncProperty, null);
            target.AddOutValueAndSyncData(context, PrintFuncProperty, null);
            break;
          case SwitchFunctionType.System:
            target.AddOutValueAndSyncData(context, SystemFuncProperty, target._preSystemFun
                      ?? target._resolver.Resolve<SystemFuncActionInfo>().Load(
                           new SystemFuncActionData(SystemFuncActionDto.Default()))
            );

            target._preMacroFun = target.MacroFunc;
            target._preKeyboardFun = target.KeyboardFunc;
            target._prePrintFun = target.Print;

            target.AddOutValueAndSyncData(context, KeyboardFuncProperty, null);
            target.AddOutValueAndSyncData(context, MacroFuncProperty, null);
            target.AddOutValueAndSyncData(context, PrintFuncProperty, null);
            break;
          case SwitchFunctionType.Print:
            target.AddOutValueAndSyncData(context, PrintFuncProperty, target._prePrintFun
                      ?? target._resolver.Resolve<PrintFuncActionInfo>().Load(
                           new PrintFuncActionData(PrintFuncActionDto.Default()))
            );

            target._preMacroFun = target.MacroFunc;
            target._preSystemFun = target.SystemFunc;
            target._preKeyboardFun = target.KeyboardFunc;

            target.AddOutValueAndSyncData(context, KeyboardFuncProperty, null);
            target.AddOutValueAndSyncData(context, MacroFuncProperty, null);
            target.AddOutValueAndSyncData(context, SystemFuncProperty, null);
            break;
        }
      }
    }

    /// <summary>
    /// Resolver used to create child action infos in Load and in FunctionRule.
    /// </summary>
    private readonly IDependencyResolver _resolver;

    /// <summary>
    /// Children set aside by FunctionRule when Function moves to another kind. They are used in
    /// preference to a new default when that kind is chosen again.
    /// </summary>
    private KeyboardFuncActionInfo _preKeyboardFun;
    private MacroFunActionInfo _preMacroFun;
    private SystemFuncActionInfo _preSystemFun;
    private PrintFuncActionInfo _prePrintFun;

    /// <summary>
    /// Builds a space-separated label from the function kind's display name, the sub-type name and,
    /// for some sub-types, a detail. For example, Keyboard with MoveCursor yields the function
    /// name, the keyboard type name and the cursor direction name. It expects the child matching
    /// the current Function to be set, since each branch dereferences it.
    /// </summary>
    public string GetContent() {
      var contentStr = string.Empty;

      // FirstOrDefault returns null when the key is missing from the collection. Concatenating
      // null adds nothing, so only the separating space remains in the label.
      var funcTypeStr = SwitchFunctionTypeCollection.Fetch()
        .FirstOrDefault(p => p.Key == Function)?.Value;

      switch (Function) {
        case SwitchFunctionType.Keyboard:
          var typeStr = FenviDor.Components.Parts.SwitchPart.SwitchKeyboardFuncTypeCollection.Fetch()
            .FirstOrDefault(p => p.Key == KeyboardFunc.KeyboardFuncType)?.Value;

          contentStr = funcTypeStr + " " + typeStr;

          // Only these five keyboard types append a detail. Any other type ends with the keyboard
          // type name.
          switch (KeyboardFunc.KeyboardFuncType) {
            case SwitchKeyboardFuncType.Unicode:
              contentStr = contentStr + " " + KeyboardFunc.Key;
              break;
            case SwitchKeyboardFuncType.MoveCursor:
              var cursorStr = FenviDor.Components.Parts.SwitchPart.SwitchCursorDirectionCollection
                .Fetch().FirstOrDefault(p => p.Key == KeyboardFunc.CursorDirection)?.Value;

              contentStr = contentStr + " " + cursorStr;
              break;
            case SwitchKeyboardFuncType.SelectText:
              var textSelectStr = FenviDor.Components.Parts.SwitchPart.SwitchTextSelectionTypeCollection
                .Fetch().FirstOrDefault(p => p.Key == KeyboardFunc.TextSelectionType)?.Value;

              contentStr = contentStr + " " + textSelectStr;
              break;
            case SwitchKeyboardFuncType.ManipulateText:
              var txtManipulateStr = FenviDor.Components.Parts.SwitchPart.SwitchTextManipulationTypeCollection
                .Fetch().FirstOrDefault(p => p.Key == KeyboardFunc.TextManipulationType)?.Value;

              contentStr = contentStr + " " + txtManipulateStr;
              break;
            case SwitchKeyboardFuncType.MapKeyboard:
              var katakanaHiraganaMapStr = FenviDor.Components.Parts.SwitchPart.SwitchMapKeyboardFunctionCollection
                .Fetch().FirstOrDefault(p => p.Key == KeyboardFunc.MapKeyboardFunction)?.Value;

              contentStr = contentStr + " " + katakanaHiraganaMapStr;
              break;
          }
          break;
        case SwitchFunctionType.Macro:
          // The macro's display name is looked up through the current project's macro service
          // rather than a static collection.
          var macroStr = HmiServices.ProjectService.CurrentProject.Services.MacroService.GetMacroName(MacroFunc.Macro);

          contentStr = funcTypeStr + " " + macroStr;
          break;
        case SwitchFunctionType.System:
          var systemTypeStr = SwitchFKeySystemTypeCollection.Fetch()
            .FirstOrDefault(p => p.Key == SystemFunc.SwitchFKeySystemType)?.Value;

          contentStr = funcTypeStr + " " + systemTypeStr;

          // Only these three system types append a path or type name. Any other system type ends
          // with the system type name.
          switch (SystemFunc.SwitchFKeySystemType) {
            case SwitchFKeySystemType.ExtendedMemoryIsEnabled:
              var extendedMemoryStr = SwitchExtendedMemoryTypeCollection.Fetch()
                .FirstOrDefault(p => p.Key == SystemFunc.ExtendedMemoryPath)?.Value;

              contentStr = contentStr + " " + extendedMemoryStr;
              break;
            case SwitchFKeySystemType.ImportExportIsEnabled:
              var importExportFilesStr = FenviDor.Components.Parts.SwitchPart.SwitchImportExportTypeCollection
                .Fetch().FirstOrDefault(p => p.Key == SystemFunc.ImportExportType)?.Value;

              contentStr = contentStr + " " + importExportFilesStr;
              break;
            case SwitchFKeySystemType.SpecifiedFileIsEnabled:
              var specifiedFileStr = SwitchSpecifiedFileTypeCollection.Fetch()
                .FirstOrDefault(p => p.Key == SystemFunc.SpecifiedFilePath)?.Value;

              contentStr = contentStr + " " + specifiedFileStr;
              break;
          }
          break;
        case SwitchFunctionType.Print:
          // The orientation selects a localized resource string. For any orientation other than
          // these two, contentStr stays empty, without even the function name.
          switch (Print.PrintOrientation) {
            case SwitchPrintOrientation.Horizontal:
              contentStr = funcTypeStr + " "
                + StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.PrintHorizontal}");
              break;
            case SwitchPrintOrientation.Vertical:
              contentStr = funcTypeStr + " "
                + StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.PrintVertical}");
              break;
          }
          break;
      }
      return contentStr;
    }
  }
}

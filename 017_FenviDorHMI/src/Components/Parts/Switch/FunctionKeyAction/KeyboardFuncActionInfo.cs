/*
 * Holds the keyboard-function settings of a switch function key as a CSLA business object and
 * validates them. Load copies six values from a KeyboardFuncActionData record into registered
 * properties, with property checks bypassed, and then runs all rules once. A Dependency rule links
 * KeyboardFuncType to Key. Because of that link, changing the type reruns KeyRule, which demands a
 * non-empty Key only for the Unicode type.
 */
using System;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions;
using FenviDor.Model;
using ICSharpCode.Core;

namespace FenviDor.Hmi.Components.Parts.Switch.FunctionKeyAction
{
    public class KeyboardFuncActionInfo : DataModelBase<KeyboardFuncActionInfo, KeyboardFuncActionData>
{
    private readonly IDependencyResolver _resolver;

    public static readonly PropertyInfo<SwitchKeyboardFuncType> KeyboardFuncTypeProperty = RegisterProperty<SwitchKeyboardFuncType>(c => c.KeyboardFuncType);

    /// <summary>
    /// Assigning this reruns the rules of Key through the Dependency rule, so Key's error can
    /// appear or clear without Key itself changing.
    /// </summary>
    public SwitchKeyboardFuncType KeyboardFuncType
    {
        get { return GetProperty(KeyboardFuncTypeProperty); }
        set { SetProperty(KeyboardFuncTypeProperty, value); }
    }

    public static readonly PropertyInfo<string> KeyProperty = RegisterProperty<string>(c => c.Key);

    public string Key
    {
        get { return GetProperty(KeyProperty); }
        set { SetProperty(KeyProperty, value); }
    }

    public static readonly PropertyInfo<SwitchCursorDirection> CursorDirectionProperty = RegisterProperty<SwitchCursorDirection>(c => c.CursorDirection);

    public SwitchCursorDirection CursorDirection
    {
        get { return GetProperty(CursorDirectionProperty); }
        set { SetProperty(CursorDirectionProperty, value); }
    }

    public static readonly PropertyInfo<SwitchTextSelectionType> TextSelectionTypeProperty = RegisterProperty<SwitchTextSelectionType>(c => c.TextSelectionType);

    public SwitchTextSelectionType TextSelectionType
    {
        get { return GetProperty(TextSelectionTypeProperty); }
        set { SetProperty(TextSelectionTypeProperty, value); }
    }

    public static readonly PropertyInfo<SwitchTextManipulationType> TextManipulationTypeProperty = RegisterProperty<SwitchTextManipulationType>(c => c.TextManipulationType);

    public SwitchTextManipulationType TextManipulationType
    {
        get { return GetProperty(TextManipulationTypeProperty); }
        set { SetProperty(TextManipulationTypeProperty, value); }
    }

    public static readonly PropertyInfo<SwitchMapKeyboardFunction> MapKeyboardFunctionProperty = RegisterProperty<SwitchMapKeyboardFunction>(c => c.MapKeyboardFunction);

    public SwitchMapKeyboardFunction MapKeyboardFunction
    {
        get { return GetProperty(MapKeyboardFunctionProperty); }
        set { SetProperty(MapKeyboardFunctionProperty, value); }
    }

    /// <summary>
    /// A null resolver throws ArgumentNullException, so an instance never exists without one.
    /// </summary>
    public KeyboardFuncActionInfo([NotNull] IDependencyResolver resolver) {
        _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
    }

    /// <summary>
    /// Data is assigned first, so a null record throws before any property changes. Returns this so
    /// construction and loading chain, as in new KeyboardFuncActionInfo(r).Load(d).
    /// </summary>
    public KeyboardFuncActionInfo Load([NotNull]KeyboardFuncActionData data)
    {
      Data = data ?? throw new ArgumentNullException(nameof(data));

      // Rule checks are suppressed while fields are copied one by one. Otherwise a Unicode type
      // copied before its Key would be judged against the previous Key.
      using (BypassPropertyChecks)
      {
        KeyboardFuncType = data.KeyboardFuncType;
        Key = data.Key;
        CursorDirection = data.CursorDirection;
        TextSelectionType = data.TextSelectionType;
        TextManipulationType = data.TextManipulationType;
        MapKeyboardFunction = data.MapKeyboardFunction;
      }
      // Runs every rule once after all six values are in place. For example, a record with type
      // Unicode and Key "" reports the Key error right after loading.
      BusinessRules.CheckRules();
      return this;
    }

    protected override void AddBusinessRules()
    {
      base.AddBusinessRules();
      // Marks Key as affected by KeyboardFuncType. Switching the type to Unicode with an empty Key
      // raises the error at once, and switching away clears it.
      BusinessRules.AddRule(new Dependency(KeyboardFuncTypeProperty, new IPropertyInfo[1]{
        KeyProperty
        }));
      BusinessRules.AddRule(new KeyRule());
    }

    /// <summary>
    /// A key is required only when the function type is Unicode. For any other type the key is
    /// ignored and never reported.
    /// </summary>
    private class KeyRule : PropertyRule
    {
      public KeyRule()
        : base(KeyboardFuncActionInfo.KeyProperty)
      {
        // CanRunAsAffectedProperty lets the rule run when the Dependency rule triggers it.
        // CanRunInCheckRules lets the CheckRules call in Load run it.
        CanRunAsAffectedProperty = true;
        CanRunInCheckRules = true;
      }

      protected override void Execute(RuleContext context)
      {
        
                // The cast holds because this rule is only added in this class's AddBusinessRules.
                var target = (KeyboardFuncActionInfo) context.Target;
                if (target.KeyboardFuncType != SwitchKeyboardFuncType.Unicode)
                    return;

                // Both null and "" fail. A space " " passes, because IsNullOrEmpty does not trim.
                if (string.IsNullOrEmpty(target.Key))
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchFKeyFuncInfo.UniconKeyNull}"));
                    return;
                }
            }
    }
  }
}

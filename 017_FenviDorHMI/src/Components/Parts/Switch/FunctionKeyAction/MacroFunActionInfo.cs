/*
 * Business object for a function key that runs a macro, identified by a Guid. Load copies the Guid
 * with checks bypassed and then runs the rules. MacroIdRule reports an error when no macro is
 * chosen. Otherwise it asks the current project's macro service whether the macro exists and
 * reports a second error only on a definite no.
 */
using System;
using Csla;
using Csla.Core;
using Csla.Rules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions;
using FenviDor.Model;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Components.Parts.Switch.FunctionKeyAction
{
    public class MacroFunActionInfo : DataModelBase<MacroFunActionInfo, MacroFunActionData>
    {
        private readonly IDependencyResolver _resolver;

        public static readonly PropertyInfo<Guid> MacroProperty = RegisterProperty<Guid>(a => a.Macro);

        public Guid Macro
        {
            get => GetProperty(MacroProperty);
            set => SetProperty(MacroProperty, value);
        }
        public MacroFunActionInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        /// <summary>
        /// A null record throws before Data is set. Returns this for chaining after construction.
        /// </summary>
        public MacroFunActionInfo Load([NotNull]MacroFunActionData data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            using (BypassPropertyChecks)
            {
                Macro = data.Macro;
            }
            // Validates the loaded Guid once, so an empty or missing macro is flagged right after
            // loading.
            BusinessRules.CheckRules();
            return this;
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new MacroIdRule());
        }
        private class MacroIdRule : PropertyRule
        {
            public MacroIdRule() : base(MacroProperty)
            {
                CanRunAsAffectedProperty = true;
                CanRunInCheckRules = true;
            }

            protected override void Execute(RuleContext context)
            {
                var info = (MacroFunActionInfo)context.Target;
                // Guid.Empty means no macro is chosen. The return skips the lookup, so only one
                // error is reported.
                if (info.Macro == Guid.Empty)
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.PleaseChooseAMacro}"));
                    return;
                }

                // The null-conditional chain yields null when there is no current project or no
                // macro service. Since null == false is false, no error is added in that case.
                // Only a service answer of false reports the missing macro.
                if (((IReadonlyMacroService)Services.HmiServices.ProjectService.CurrentProject?.Services.MacroService)?.Exists(info.Macro) == false)
                    context.AddErrorResult(StringParser.Parse("${res:引用的宏不存在。}"));
            }
        }
    }
}

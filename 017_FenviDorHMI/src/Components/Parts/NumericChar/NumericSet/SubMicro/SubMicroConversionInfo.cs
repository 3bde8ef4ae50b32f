/*
 * Business object for a sub-macro conversion setting: a flag plus an input and an output macro id.
 * Load copies stored data into the three properties with property checks bypassed, so no rule runs
 * while loading, and CheckRules must be called afterwards to validate the ids. The input id is
 * checked against the current project's macro service only while UseInputMicro is set. The output
 * id is checked whenever it is not Guid.Empty. Changing UseInputMicro reruns the input-id rule
 * through the dependency rule.
 */
using System;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.SubMicro;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.SubMicro
{
    public class SubMicroConversionInfo:DataModelBase<SubMicroConversionInfo,SubMicroConversionData>,ISubMicroConversion
    {
        #region NotifyProperty

        public static readonly PropertyInfo<bool> UseInputMicroProperty =
            RegisterProperty<bool>(c => c.UseInputMicro);
        public static readonly PropertyInfo<Guid> InputMacroProperty =
            RegisterProperty<Guid>(c => c.InputMacro);
        public static readonly PropertyInfo<Guid> OutputMacroProperty =
            RegisterProperty<Guid>(c => c.OutputMacro);
        #endregion
        
        public bool UseInputMicro
        {
            get => GetProperty(UseInputMicroProperty);
            set => SetProperty(UseInputMicroProperty,value);
        }

        public Guid InputMacro
        {
            get => GetProperty(InputMacroProperty);
            set => SetProperty(InputMacroProperty,value);
        }

        public Guid OutputMacro
        {
            get => GetProperty(OutputMacroProperty);
            set => SetProperty(OutputMacroProperty,value);
        }
        
        public SubMicroConversionInfo Load(SubMicroConversionData data)
        {
            // A null argument throws before Data or any property changes.
            Data = data ?? throw new ArgumentNullException(nameof(data));
            // Inside this block the assignments run no business rules, so a macro id that no
            // longer exists raises no error until CheckRules runs.
            using (BypassPropertyChecks)
            {
                    InputMacro = data.InputMacro;
                     UseInputMicro = data.UseInputMicro;
                    OutputMacro = data.OutputMacro;
            }
            return this;
        }
        /// <summary>
        /// Reruns both id rules. UseInputMicro has no rule of its own beyond the dependency, so it
        /// needs no call here.
        /// </summary>
        public void CheckRules()
        {
            PropertyHasChanged(InputMacroProperty);
            PropertyHasChanged(OutputMacroProperty);
        }
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // A change to UseInputMicro also reruns the rules for InputMacro.
            BusinessRules.AddRule(new Dependency(UseInputMicroProperty,InputMacroProperty));
            AddInputMacroRule();
            AddOutputMacroRule();
        }

        private void AddInputMacroRule()
        {
            // Example: with UseInputMicro false, an id that names no macro produces no error. With
            // it true and the same id, the error is added.
            var lambdaRule = new Lambda(InputMacroProperty, t =>
            {
                var microConversionInfo = (SubMicroConversionInfo) t.Target;
                // Guid.Empty stands for "no macro chosen" and is never looked up.
                if (microConversionInfo.UseInputMicro 
                    && microConversionInfo.InputMacro != Guid.Empty)
                {
                    if (!HmiServices.ProjectService.CurrentProject.Services.MacroService.Exists(microConversionInfo.InputMacro))
                    {
                        // The message is resolved through StringParser from a resource key.
                        t.AddErrorResult(StringParser.Parse("${res:引用的宏不存在。}"));
                    }
                }
            });
            BusinessRules.AddRule(lambdaRule);
        }

        private void AddOutputMacroRule()
        {
            var lambdaRule = new Lambda(OutputMacroProperty, t =>
            {
                var microConversionInfo = (SubMicroConversionInfo) t.Target;
                // The && short-circuits, so an empty id never reaches the macro service.
                if (microConversionInfo.OutputMacro != Guid.Empty
                    && !HmiServices.ProjectService.CurrentProject.Services.MacroService.Exists(microConversionInfo.OutputMacro))
                {
                    t.AddErrorResult(StringParser.Parse("${res:引用的宏不存在。}"));
                }
            });
            BusinessRules.AddRule(lambdaRule);
        }
    }
}

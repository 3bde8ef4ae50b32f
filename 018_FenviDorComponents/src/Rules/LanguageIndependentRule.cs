/*
 * Rule that forces the language ID property to 1 whenever the linked is-language-independent flag
 * is true. When the flag is false, the language ID is left as it is.
 */
using System;
using System.Collections.Generic;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;

namespace FenviDor.Components.Rules
{
    internal sealed class LanguageIndependentRule : CommonBusinessRule
    {
        #region Constructors

        public LanguageIndependentRule([NotNull] IPropertyInfo languageIdProperty, [NotNull] IPropertyInfo isLanguageIndependentProperty)
        {
            if (languageIdProperty == null) throw new ArgumentNullException("languageIdProperty");
            if (isLanguageIndependentProperty == null) throw new ArgumentNullException("isLanguageIndependentProperty");
            PrimaryProperty = languageIdProperty;
            _isLanguageIndependentProperty = isLanguageIndependentProperty;
            // Declaring the flag as an input property makes CSLA supply its current value to
            // Execute through InputPropertyValues.
            InputProperties = new List<IPropertyInfo> { isLanguageIndependentProperty };
        }

        #endregion Constructors

        #region Methods

        protected override void Execute(RuleContext context)
        {
            base.Execute(context);
            // The cast requires the flag property to hold a bool; a value of any other type makes
            // it throw.
            var isLanguageIndependent = (bool)context.InputPropertyValues[_isLanguageIndependentProperty];
            if (isLanguageIndependent)
            {
                // AddOutValue has CSLA write 1 into the language ID once the rule completes,
                // instead of the rule setting the property itself.
                context.AddOutValue(PrimaryProperty, 1);
            }
        }

        #endregion Methods

        #region Private Fields

        private readonly IPropertyInfo _isLanguageIndependentProperty;

        #endregion Private Fields
    }
}

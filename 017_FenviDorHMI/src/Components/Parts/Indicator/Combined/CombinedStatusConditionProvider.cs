/*
 * Produces the display text for a combined status indicator as the bindable Condition string.
 * Initialize has two paths. When no info is given, it sets a fixed localized fallback text.
 * Otherwise it resolves a WordConditionDescription from the info's condition and binds Condition
 * to that description's text, prefixed by a localized separator. Condition stays null until
 * Initialize is called.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Hmi.Components.Common.Condition;

namespace FenviDor.Hmi.Components.Parts.Indicator.Combined
{
    public class CombinedStatusConditionProvider : DependencyObject
    {
        /// <summary>
        /// Condition is a dependency property so that it can be the target of the binding created
        /// in Initialize. Its setter is private, so only this class writes it.
        /// </summary>
        public static readonly DependencyProperty ConditionProperty = DependencyProperty.Register(
            "Condition", typeof(string), typeof(CombinedStatusConditionProvider), new PropertyMetadata(default(string)));

        public string Condition
        {
            get { return (string)GetValue(ConditionProperty); }
            private set { SetValue(ConditionProperty, value); }
        }

        private readonly IDependencyResolver _resolver;

        private readonly IStringParser _stringParser;

        /// <summary>
        /// This is the binding source. It is assigned only when Initialize receives non-null info.
        /// </summary>
        private WordConditionDescription _conditionDescription;

        public CombinedStatusConditionProvider([NotNull]IDependencyResolver resolver, [NotNull]IStringParser stringParser)
        {
            if (resolver == null) throw new ArgumentNullException("resolver");
            if (stringParser == null) throw new ArgumentNullException("stringParser");

            _resolver = resolver;
            _stringParser = stringParser;
        }


        [NotNull]
        public CombinedStatusConditionProvider Initialize([CanBeNull]CombinedStatusInfo info)
        {
            if (info == null)
            {
                // With no info, a plain localized text is set directly and no binding or
                // description is created.
                Condition = _stringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.StateInfo.Other}");
                return this;
            }

            _conditionDescription = _resolver.Resolve<WordConditionDescription>().Initialize(info.Condition);

            var separator = _stringParser.Parse("${res:FenviDor.Components.Parts.IndicatorPropertyInfo.MultiBitCombineValue}");

            // The binding reads Description from the condition description, and StringFormat puts
            // the separator in front. For example, separator "S" and description "D" give "S D".
            var binding = new Binding(WordConditionDescription.DescriptionProperty.Name)
            {
                Source = _conditionDescription,
                StringFormat = separator + " {0}" 
            };

            // The binding targets this provider itself, so Condition follows later changes to the
            // description's Description.
            BindingOperations.SetBinding(this, ConditionProperty, binding);
            return this;
        }
    }
}

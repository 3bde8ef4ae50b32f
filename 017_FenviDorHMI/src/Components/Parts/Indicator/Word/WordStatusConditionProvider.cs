/*
 * Produces the display text for one word status entry as the bindable Condition string. Initialize
 * has two paths. When no info is given, it sets a localized fallback text. Otherwise it resolves
 * and initializes an address abbreviation and a word range description, then binds Condition to a
 * MultiBinding that joins the two. Condition stays null until Initialize is called.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.Indicator.Word
{
    public class WordStatusConditionProvider : DependencyObject
    {
        public static readonly DependencyProperty ConditionProperty = DependencyProperty.Register(
            "Condition", typeof(string), typeof(WordStatusConditionProvider), new PropertyMetadata(default(string)));

        public string Condition
        {
            get { return (string)GetValue(ConditionProperty); }
            private set { SetValue(ConditionProperty, value); }
        }

        private readonly IDependencyResolver _resolver;

        private readonly IStringParser _stringParser;

        /// <summary>
        /// Binding source for the first part of the text. It stays null when Initialize receives no
        /// address.
        /// </summary>
        private AddressAbbreviation _addressAbbreviation;

        /// <summary>
        /// Binding source for the second part of the text, built from the status info.
        /// </summary>
        private WordRangeDescription _wordRangeDescription;

        public WordStatusConditionProvider([NotNull]IDependencyResolver resolver, [NotNull]IStringParser stringParser)
        {
            if (resolver == null) throw new ArgumentNullException("resolver");
            if (stringParser == null) throw new ArgumentNullException("stringParser");

            _resolver = resolver;
            _stringParser = stringParser;
        }


        [NotNull]
        public WordStatusConditionProvider Initialize([CanBeNull]WordStatusInfo info, [CanBeNull]NewAddressInfo address)
        {
            if (info == null)
            {
                // With no info, neither binding source is created and the fallback text is set
                // directly.
                Condition = _stringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.StateInfo.Other}");
                return this;
            }

            // A null address gives a null abbreviation, and that null is still used as the source
            // of the first binding.
            _addressAbbreviation = address == null ? null : _resolver.Resolve<AddressAbbreviation>().Initialize(address);
            _wordRangeDescription = _resolver.Resolve<WordRangeDescription>().Initialize(info);
            // StringFormat "{0} {1}" puts the abbreviation first and the range description second.
            // For example, "A" and "B" give "A B".
            var binding = new MultiBinding
            {
                Bindings =
                {
                    new Binding(AddressAbbreviation.AbbreviationName)
                    {
                        Source = _addressAbbreviation
                    },
                    new Binding(WordRangeDescription.DescriptionProperty.Name)
                    {
                        Source = _wordRangeDescription
                    }
                },
                StringFormat = "{0} {1}"
            };

            // The MultiBinding targets this provider, so Condition updates when either source
            // changes.
            BindingOperations.SetBinding(this, ConditionProperty, binding);
            return this;
        }
    }
}

/*
 * Produces a live, bindable text describing a word status condition. Initialize binds the
 * condition type and both condition objects of a WordStatusInfo into a converter, which picks a
 * range or bit description provider. Description is then bound through that provider's own
 * Description. Any change to the three source properties replaces the provider, and the text
 * follows the provider's later updates.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Components.Common.Condition;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.Indicator;

namespace FenviDor.Hmi.Components.Parts.Indicator.Word
{
    public class WordRangeDescription : DependencyObject
    {
        private readonly IDependencyResolver _resolver;

        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register(nameof(Description), typeof(string), typeof(WordRangeDescription), new FrameworkPropertyMetadata(string.Empty));

        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            private set { SetValue(DescriptionProperty, value); }
        }

        public static readonly DependencyProperty DescriptionProviderProperty =
            DependencyProperty.Register(nameof(DescriptionProvider), typeof(IDescriptionProvider), typeof(WordRangeDescription), new FrameworkPropertyMetadata(null));

        public IDescriptionProvider DescriptionProvider
        {
            get { return (IDescriptionProvider)GetValue(DescriptionProviderProperty); }
            private set { SetValue(DescriptionProviderProperty, value); }
        }

        public WordRangeDescription([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null) throw new ArgumentNullException(nameof(resolver));

            _resolver = resolver;
        }

        [NotNull]
        public WordRangeDescription Initialize(WordStatusInfo info)
        {
            // Binding order matters: the converter reads index 0 as the condition type, 1 as the
            // word condition and 2 as the bit condition.
            var multiBinding = new MultiBinding { Converter = new Converter(_resolver) };
            multiBinding.Bindings.Add(new Binding(WordStatusInfo.ConditionTypeProperty.Name) { Source = info });
            multiBinding.Bindings.Add(new Binding(WordStatusInfo.WordConditionProperty.Name) { Source = info });
            multiBinding.Bindings.Add(new Binding(WordStatusInfo.BitConditionProperty.Name) { Source = info });

            BindingOperations.SetBinding(this, DescriptionProviderProperty, multiBinding);
            // Binding through the provider's Description path, rather than copying its value once,
            // keeps the text in step while the provider updates it.
            BindingOperations.SetBinding(this, DescriptionProperty, new Binding(nameof(DescriptionProvider) + "." + nameof(IDescriptionProvider.Description)) { Source = this });

            return this;
        }

        private class Converter : IMultiValueConverter
        {
            private readonly IDependencyResolver _resolver;

            public Converter(IDependencyResolver resolver)
            {
                _resolver = resolver;
            }

            /// <summary>
            /// Every conversion resolves a new provider instance. It returns null when the
            /// condition object for the chosen type is absent or of another type.
            /// </summary>
            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                // Unboxes the first value directly, so it must be a StateConditionType.
                var conditionType = (StateConditionType)values[0];

                switch (conditionType)
                {
                    case StateConditionType.Range:
                        var wordCondition = values[1] as WordConditionInfo;
                        if (wordCondition != null)
                            return _resolver.Resolve<WordConditionDescription>().Initialize(wordCondition);
                        break;
                    case StateConditionType.Bit:
                        var bitCondition = values[2] as BitConditionInfo;
                        if (bitCondition != null)
                            return _resolver.Resolve<BitConditionDescription>().Initialize(bitCondition);
                        break;
                    default:
                        // Only Range and Bit are handled, and any other condition type throws.
                        throw new InvalidEnumArgumentException();
                }

                return null;
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                // The bindings are one-way only, so converting back is not supported.
                throw new NotImplementedException();
            }
        }
    }
}

/*
 * Derives a display text for a variable reference through WPF bindings rather than by assigning
 * values directly. After construction, Initialize must be called with a VariableInfo. It first
 * binds AddressAbbreviation to the info's VariableType and Variable through
 * AddressAbbreviationConverter, which uses the injected resolver to create abbreviation objects.
 * It then binds Description to the info's VariableType and Constant and to the abbreviation's name
 * through VariableDescriptionConverter. Because the bindings track their sources, Description
 * follows later changes to the info or to the abbreviation.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Common.Variable
{
    /// <summary>
    /// Derives from DependencyObject so that both properties can be targets of the bindings set up
    /// in Initialize.
    /// </summary>
    public class VariableDescription : DependencyObject
    {
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register(
            "Description", typeof(string), typeof(VariableDescription), new PropertyMetadata(default(string)));

        public static readonly DependencyProperty AddressAbbreviationProperty = DependencyProperty.Register(
            "AddressAbbreviation", typeof(AddressAbbreviation), typeof(VariableDescription),
            new PropertyMetadata(default(AddressAbbreviation)));

        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// A null resolver throws at once, so AddressAbbreviationConverter always receives a
        /// non-null resolver.
        /// </summary>
        public VariableDescription([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null) throw new ArgumentNullException(nameof(resolver));

            _resolver = resolver;
        }

        /// <summary>
        /// Read-only wrapper: the value comes only from the binding set in Initialize and stays
        /// null until that call.
        /// </summary>
        public string Description => (string)GetValue(DescriptionProperty);

        public AddressAbbreviation AddressAbbreviation
        {
            get => (AddressAbbreviation)GetValue(AddressAbbreviationProperty);
            set => SetValue(AddressAbbreviationProperty, value);
        }

        /// <summary>
        /// Returns this instance so that construction and initialization can be chained; a null
        /// info throws.
        /// </summary>
        [NotNull]
        public VariableDescription Initialize([NotNull] VariableInfo info)
        {
            if (info == null) throw new ArgumentNullException(nameof(info));

            // The abbreviation binding is set first, because the third input of the Description
            // binding reads a property of AddressAbbreviation.
            InitAddressAbbreviation(info);

            // The order in which bindings are added fixes the converter's values indices: 0 is the
            // variable type, 1 the constant and 2 the abbreviation name.
            var binding = new MultiBinding { Converter = new VariableDescriptionConverter() };
            binding.Bindings.Add(
                new Binding(VariableInfo.VariableTypeProperty.Name) { Source = info });
            binding.Bindings.Add(
                new Binding(VariableInfo.ConstantProperty.Name) { Source = info });
            // The path runs through this object's own AddressAbbreviation property, so the
            // description updates when a new abbreviation object is assigned as well as when its
            // name changes.
            binding.Bindings.Add(
                new Binding(AddressAbbreviationProperty.Name + "." +
                            AddressAbbreviation.AbbreviationName) { Source = this });
            BindingOperations.SetBinding(this, DescriptionProperty, binding);

            return this;
        }

        private void InitAddressAbbreviation(VariableInfo info)
        {
            // The converter receives values[0] as the variable type and values[1] as the
            // variable's address info.
            var addressBinding = new MultiBinding { Converter = new AddressAbbreviationConverter(_resolver) };
            addressBinding.Bindings.Add(
                new Binding(VariableInfo.VariableTypeProperty.Name) { Source = info });
            addressBinding.Bindings.Add(
                new Binding(VariableInfo.VariableProperty.Name) { Source = info });
            BindingOperations.SetBinding(this, AddressAbbreviationProperty, addressBinding);
        }

        private class AddressAbbreviationConverter : IMultiValueConverter
        {
            private readonly IDependencyResolver _resolver;

            public AddressAbbreviationConverter([NotNull] IDependencyResolver resolver)
            {
                if (resolver == null) throw new ArgumentNullException(nameof(resolver));

                _resolver = resolver;
            }

            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                var variableType = (VariableType)values[0];
                switch (variableType)
                {
                    // For a constant, a leftover non-null Variable keeps the current abbreviation
                    // unchanged, while a null Variable clears it.
                    case VariableType.Constant:
                        if (values[1] != null)
                            return Binding.DoNothing;
                        return null;

                    // Each change of a non-null address resolves a fresh AddressAbbreviation and
                    // initializes it from the address; a null address keeps the previous
                    // abbreviation.
                    case VariableType.Variable:
                        if (values[1] != null)
                            return _resolver.Resolve<AddressAbbreviation>().Initialize((NewAddressInfo)values[1]);
                        return Binding.DoNothing;

                    default:
                        throw new InvalidEnumArgumentException(nameof(variableType));
                }
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        private class VariableDescriptionConverter : IMultiValueConverter
        {
            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                var variableType = (VariableType)values[0];
                switch (variableType)
                {
                    case VariableType.Constant:
                        // A constant shows its own text; a null constant leaves the previous
                        // Description in place.
                        return values[1]?.ToString() ?? Binding.DoNothing;

                    case VariableType.Variable:
                        // A variable shows the abbreviation name, or an empty string when there is
                        // no abbreviation or its name is null.
                        return values[2]?.ToString() ?? string.Empty;

                    default:
                        throw new InvalidEnumArgumentException(nameof(variableType));
                }
            }

            /// <summary>
            /// Both converters work one way only, so the bindings must not be two-way.
            /// </summary>
            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}

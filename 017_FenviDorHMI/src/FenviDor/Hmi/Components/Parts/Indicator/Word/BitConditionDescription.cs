/*
 * Exposes a read-only text Description of a BitConditionInfo, such as "Bit3 ON", as a WPF
 * dependency property. Initialize wires a MultiBinding over the info's BitOffset and
 * IsNegativeLogic through a private converter, so the text follows changes to either value.
 * Initialize must be called after construction. Until then, Description keeps its default of null.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;

using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Common;
using FenviDor.View;

using Csla.Core;

namespace FenviDor.Hmi.Components.Parts.Indicator.Word
{
    public class BitConditionDescription : DependencyObject, IDescriptionProvider, INotifyPropertyChanged
    {
        /// <summary>
        /// Registered without metadata, so its default value is null until Initialize sets the
        /// binding.
        /// </summary>
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register(nameof(Description), typeof(string), typeof(BitConditionDescription), null);
        public string Description => (string)GetValue(DescriptionProperty);

        private IDependencyResolver _resolver;

        // events

        public event PropertyChangedEventHandler PropertyChanged;

        // handlers

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        // life cycle

        public BitConditionDescription([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null) throw new ArgumentNullException(nameof(resolver));

            _resolver = resolver;
        }

        [NotNull]
        public BitConditionDescription Initialize([NotNull] BitConditionInfo info)
        {
            if (info == null) throw new ArgumentNullException(nameof(info));

            // The order in which bindings are added fixes the converter's inputs: values[0] is
            // BitOffset and values[1] is IsNegativeLogic.
            var binding = new MultiBinding { Converter = new Converter() };
            binding.Bindings.Add(new Binding(BitConditionInfo.BitOffsetProperty.Name) { Source = info });
            binding.Bindings.Add(new Binding(BitConditionInfo.IsNegativeLogicProperty.Name) { Source = info });

            // Binding to this object's own property means Description updates whenever either
            // source property changes.
            BindingOperations.SetBinding(this, DescriptionProperty, binding);

            return this;
        }

        private class Converter : IMultiValueConverter
        {
            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                var offset = (int)values[0];
                var negativeLogic = (bool)values[1];

                // Example: offset 5 with positive logic gives "Bit5 ON"; offset 12 with negative
                // logic gives "Bit12 OFF". Invariant culture keeps the digits fixed regardless of
                // UI language.
                return "Bit" + offset.ToString(CultureInfo.InvariantCulture) + " " + (negativeLogic ? "OFF" : "ON");
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                // The binding is one-way, so converting back is never supported.
                throw new NotSupportedException();
            }
        }
    }
}

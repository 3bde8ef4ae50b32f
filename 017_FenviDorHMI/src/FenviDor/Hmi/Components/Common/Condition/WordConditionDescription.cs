/*
 * Builds a live, human-readable text for a word condition by binding to a WordConditionInfo.
 * Initialize must be called once after construction. It creates the description for variable A and
 * binds VariableBDescription, so a description for variable B follows the relationship and
 * variable B. It then binds Description to the comparators, the relationship and both variable
 * descriptions through a string converter. Changes to Description are also raised through
 * INotifyPropertyChanged, for listeners that do not watch dependency properties.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Data;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Components.Common.Variable;

namespace FenviDor.Hmi.Components.Common.Condition {
    public class WordConditionDescription:DependencyObject,IDescriptionProvider,INotifyPropertyChanged {
        public static readonly DependencyProperty DescriptionProperty = 
            DependencyProperty.Register("Description",typeof(string),typeof(WordConditionDescription));

        /// <summary>
        /// Has no setter; its value comes only from the MultiBinding installed in Initialize.
        /// </summary>
        public string Description => (string) GetValue(DescriptionProperty);

        public static readonly DependencyProperty VariableADescriptionProperty = 
            DependencyProperty.Register("VariableADescription", typeof (VariableDescription), typeof (WordConditionDescription));

        public VariableDescription VariableADescription {
            get { return (VariableDescription) GetValue(VariableADescriptionProperty); }
            private set { SetValue(VariableADescriptionProperty, value); }
        }

        public static readonly DependencyProperty VariableBDescriptionProperty =
            DependencyProperty.Register("VariableBDescription", typeof (VariableDescription), typeof (WordConditionDescription));

        /// <summary>
        /// Read-only wrapper whose value is produced by the binding set in
        /// InitVariableBDescription; it can be null when no relationship is chosen.
        /// </summary>
        public VariableDescription VariableBDescription => (VariableDescription) GetValue(VariableBDescriptionProperty);

        /// <summary>
        /// Used to create VariableDescription instances, both here and inside
        /// VariableBDescriptionConverter.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        public WordConditionDescription([NotNull] IDependencyResolver resolver) {
            if (resolver == null) {
                throw new ArgumentNullException("resolver");
            }
            _resolver = resolver;
        }

        [NotNull]
        public WordConditionDescription Initialize(
            [NotNull] WordConditionInfo info) {
            if (info == null) {
                throw new ArgumentNullException("info");
            }
            // Variable A's description object is created once here; only its Description text is
            // tracked afterwards, by the binding below.
            VariableADescription = _resolver
                                .Resolve<VariableDescription>().Initialize(info.VariableA);
            // Set up before the Description binding, whose fifth source reads through
            // VariableBDescription.
            InitVariableBDescription(info);
            // The five bindings are added in the exact order WordConditionStringConverter reads
            // them by index: ComparatorA, A's text, Relationship, ComparatorB, B's text.
            // Reordering them breaks the casts there.
            var multiBinding = new MultiBinding
                               {
                                   Converter = new WordConditionStringConverter()
                               };
            multiBinding.Bindings.Add(new Binding(WordConditionInfo.ComparatorAProperty.Name)
                                      {
                                          Source=info
                                      });
            multiBinding.Bindings.Add(new Binding(VariableADescriptionProperty.Name + "." +
                                                  VariableDescription.DescriptionProperty.Name)
                                      {
                                          Source=this
                                      });
            multiBinding.Bindings.Add(new Binding(WordConditionInfo.RelationshipProperty.Name)
                                      {
                                          Source=info
                                      });
            multiBinding.Bindings.Add(new Binding(WordConditionInfo.ComparatorBProperty.Name)
                                      {
                                          Source=info
                                      });
            // The converter checks index 4 for DependencyProperty.UnsetValue, which covers the
            // case where this path cannot be resolved because VariableBDescription is null.
            multiBinding.Bindings.Add(new Binding(VariableBDescriptionProperty.Name + "." +
                                                  VariableDescription.DescriptionProperty.Name)
                                      {
                                          Source=this
                                      });
            BindingOperations.SetBinding(this, DescriptionProperty,
                                         multiBinding);
            return this;
        }

        /// <summary>
        /// Binds VariableBDescription to Relationship and VariableB, in that order, which
        /// VariableBDescriptionConverter reads by index.
        /// </summary>
        private void InitVariableBDescription(WordConditionInfo info) {
            var multiBinding = new MultiBinding
                               {
                                   Converter = new VariableBDescriptionConverter(_resolver)
                               };
            multiBinding.Bindings.Add(new Binding(WordConditionInfo.RelationshipProperty.Name)
                                      {
                                          Source=info
                                      });
            multiBinding.Bindings.Add(new Binding(WordConditionInfo.VariableBProperty.Name)
                                      {
                                          Source=info
                                      });
            BindingOperations.SetBinding(this, VariableBDescriptionProperty,
                                         multiBinding);
        }

        /// <summary>
        /// Turns a relationship and a variable B into the description object for B. With None, an
        /// existing variable returns Binding.DoNothing, so the old description stays until variable
        /// B is cleared; a null variable clears the description. With AND or OR, a null variable
        /// leaves the current value alone; otherwise a VariableDescription is resolved and
        /// initialized for it.
        /// </summary>
        private class VariableBDescriptionConverter : IMultiValueConverter {
            private readonly IDependencyResolver _resolver;

            public VariableBDescriptionConverter([NotNull] IDependencyResolver resolver) {
                if (resolver == null) {
                    throw new ArgumentNullException("resolver");
                }
                _resolver = resolver;
            }

            public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
                // Exactly the two bindings from InitVariableBDescription are expected; any other
                // count is treated as a setup error.
                if (values.Length != 2) {
                    throw new InvalidOperationException();
                }
                var relationship = (RelationshipType) values[0];
                var variableInfo = (VariableInfo) values[1];
                switch (relationship) {
                    case RelationshipType.None:
                        return variableInfo != null ? Binding.DoNothing : null;
                    case RelationshipType.AND:
                    case RelationshipType.OR:
                        return variableInfo == null ? Binding.DoNothing : 
                            _resolver.Resolve<VariableDescription>().Initialize(variableInfo);
                    default: {
                        throw new InvalidEnumArgumentException("relationshipType");
                    }
                }
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
                throw new NotSupportedException();
            }
        }

        private class WordConditionStringConverter : IMultiValueConverter {
            private const string Space = " ";

            public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
                if (values.Length != 5){
                    throw new InvalidOperationException();
                }
                var comparatorA = (ComparatorType)values[0];
                var variableADescription = (string)values[1];
                var relationshipType = (RelationshipType)values[2];
                var comparatorB = (ComparatorType)values[3];
                // Example: Greater, "D100", AND, Less, "D200" gives "> D100 AND < D200", while
                // with Relationship None only "> D100" is produced. The relationship is appended
                // through its enum name.
                var builder = new StringBuilder();
                builder.Append(ComparatorTypeConverter.Convert(comparatorA));
                builder.Append(Space);
                builder.Append(variableADescription);
                if (relationshipType != RelationshipType.None) {
                    builder.Append(Space);
                    builder.Append(relationshipType);
                    builder.Append(Space);
                    builder.Append(ComparatorTypeConverter.Convert(comparatorB));
                    builder.Append(Space);
                    // If B's text is unavailable, the string still ends with the B comparator and
                    // a trailing space, e.g. "> D100 AND < ".
                    if (values[4]!=DependencyProperty.UnsetValue) {
                        builder.Append(values[4]);
                    }
                }
                return builder.ToString();
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Raises PropertyChanged; CallerMemberName fills in the calling member's name when no name
        /// is given.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(
            [CallerMemberName]string propertyName=null) {
            var handler = PropertyChanged;
            if (handler != null) {
                handler(this,new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Only the Description dependency property is forwarded to PropertyChanged, matched by its
        /// registered name. Other dependency properties change without notifying
        /// INotifyPropertyChanged listeners.
        /// </summary>
        protected override void OnPropertyChanged(
            DependencyPropertyChangedEventArgs e) {
            if (e.Property.Name == "Description") {
                OnPropertyChanged("Description");
            }
            base.OnPropertyChanged(e);
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

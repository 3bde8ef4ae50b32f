// Stand-in for Caliburn.Micro's change notification: PropertyChangedBase, BindableCollection<T>, IObservableCollection<T>.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Caliburn.Micro
{
    public interface INotifyPropertyChangedEx : INotifyPropertyChanged
    {
        bool IsNotifying { get; set; }
        void NotifyOfPropertyChange(string propertyName);
        void Refresh();
    }

    /// <summary>Raises PropertyChanged by name or by a property expression; quiet while IsNotifying is false.</summary>
    [Serializable]
    public class PropertyChangedBase : INotifyPropertyChangedEx
    {
        [NonSerialized] private PropertyChangedEventHandler propertyChanged;

        public PropertyChangedBase()
        {
            IsNotifying = true;
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { propertyChanged += value; }
            remove { propertyChanged -= value; }
        }

        public bool IsNotifying { get; set; }

        /// <summary>Tells every binding that all properties changed (empty name).</summary>
        public virtual void Refresh()
        {
            NotifyOfPropertyChange(string.Empty);
        }

        public virtual void NotifyOfPropertyChange([CallerMemberName] string propertyName = null)
        {
            if (IsNotifying)
            {
                Execute.OnUIThread(() => OnPropertyChanged(new PropertyChangedEventArgs(propertyName)));
            }
        }

        public void NotifyOfPropertyChange<TProperty>(Expression<Func<TProperty>> property)
        {
            NotifyOfPropertyChange(property.GetMemberInfo().Name);
        }

        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            var handler = propertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public virtual bool Set<T>(ref T oldValue, T newValue, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(oldValue, newValue))
            {
                return false;
            }
            oldValue = newValue;
            NotifyOfPropertyChange(propertyName);
            return true;
        }
    }

    public static class ExpressionExtensions
    {
        /// <summary>The member that a lambda such as () => Name or x => x.Name reads.</summary>
        public static System.Reflection.MemberInfo GetMemberInfo(this Expression expression)
        {
            var body = expression is LambdaExpression lambda ? lambda.Body : expression;
            if (body is UnaryExpression unary)
            {
                body = unary.Operand;
            }
            if (body is MemberExpression member)
            {
                return member.Member;
            }
            throw new ArgumentException("The expression does not name a member.", nameof(expression));
        }
    }

    public interface IObservableCollection<T> : IList<T>, INotifyPropertyChangedEx, INotifyCollectionChanged
    {
        void AddRange(IEnumerable<T> items);
        void RemoveRange(IEnumerable<T> items);
    }

    /// <summary>An ObservableCollection that can add or remove many items with one Reset notice.</summary>
    [Serializable]
    public class BindableCollection<T> : ObservableCollection<T>, IObservableCollection<T>
    {
        public BindableCollection()
        {
            IsNotifying = true;
        }

        public BindableCollection(IEnumerable<T> collection)
            : base(collection)
        {
            IsNotifying = true;
        }

        public bool IsNotifying { get; set; }

        public void NotifyOfPropertyChange(string propertyName)
        {
            if (IsNotifying)
            {
                OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
            }
        }

        public void Refresh()
        {
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (IsNotifying)
            {
                base.OnCollectionChanged(e);
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (IsNotifying)
            {
                base.OnPropertyChanged(e);
            }
        }

        public virtual void AddRange(IEnumerable<T> items)
        {
            ChangeQuietly(() =>
            {
                foreach (var item in items)
                {
                    Add(item);
                }
            });
        }

        public virtual void RemoveRange(IEnumerable<T> items)
        {
            ChangeQuietly(() =>
            {
                foreach (var item in new List<T>(items))
                {
                    Remove(item);
                }
            });
        }

        private void ChangeQuietly(System.Action change)
        {
            var was = IsNotifying;
            IsNotifying = false;
            try
            {
                change();
            }
            finally
            {
                IsNotifying = was;
            }
            Refresh();
        }
    }
}

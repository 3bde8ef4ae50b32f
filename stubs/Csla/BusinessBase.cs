// Stand-in for Csla's generic editable base (Csla.BusinessBase<T>): property registration for the type T and Save.
using System;
using System.Linq.Expressions;
using System.Reflection;
using Csla.Core;
using Csla.Core.FieldManager;

namespace Csla
{
    [Serializable]
    public abstract class BusinessBase<T> : Core.BusinessBase, ISavable, ICloneable where T : BusinessBase<T>
    {
        [NotUndoable] [NonSerialized] private EventHandler<SavedEventArgs> _saved;

        #region Registration

        protected static PropertyInfo<P> RegisterProperty<P>(PropertyInfo<P> info)
        {
            return PropertyInfoManager.Register(typeof(T), info);
        }

        protected static PropertyInfo<P> RegisterProperty<P>(Expression<Func<T, object>> propertyLambdaExpression)
        {
            return RegisterProperty<P>(propertyLambdaExpression, RelationshipTypes.None);
        }

        protected static PropertyInfo<P> RegisterProperty<P>(Expression<Func<T, P>> propertyLambdaExpression)
        {
            return RegisterProperty(new PropertyInfo<P>(MemberName(propertyLambdaExpression), null, RelationshipTypes.None));
        }

        protected static PropertyInfo<P> RegisterProperty<P>(Expression<Func<T, object>> propertyLambdaExpression,
            RelationshipTypes relationship)
        {
            return RegisterProperty(new PropertyInfo<P>(MemberName(propertyLambdaExpression), null, relationship));
        }

        protected static PropertyInfo<P> RegisterProperty<P>(Expression<Func<T, P>> propertyLambdaExpression,
            RelationshipTypes relationship)
        {
            return RegisterProperty(new PropertyInfo<P>(MemberName(propertyLambdaExpression), null, relationship));
        }

        protected static PropertyInfo<P> RegisterProperty<P>(Expression<Func<T, object>> propertyLambdaExpression,
            string friendlyName)
        {
            return RegisterProperty(new PropertyInfo<P>(MemberName(propertyLambdaExpression), friendlyName));
        }

        protected static PropertyInfo<P> RegisterProperty<P>(Expression<Func<T, object>> propertyLambdaExpression,
            string friendlyName, P defaultValue)
        {
            return RegisterProperty(new PropertyInfo<P>(MemberName(propertyLambdaExpression), friendlyName, defaultValue));
        }

        protected static PropertyInfo<P> RegisterProperty<P>(Expression<Func<T, object>> propertyLambdaExpression,
            string friendlyName, P defaultValue, RelationshipTypes relationship)
        {
            return RegisterProperty(new PropertyInfo<P>(MemberName(propertyLambdaExpression), friendlyName, defaultValue, relationship));
        }

        /// <summary>The name of the property that the lambda reads, e.g. c =&gt; c.Name gives "Name".</summary>
        private static string MemberName(LambdaExpression expression)
        {
            var body = expression.Body;
            while (body is UnaryExpression unary)
                body = unary.Operand;
            if (body is MemberExpression member)
                return member.Member.Name;
            throw new ArgumentException("The expression must read a property, e.g. c => c.Name.", nameof(expression));
        }

        #endregion

        #region Save

        /// <summary>Saves a root object through the data portal (insert, update or delete) and returns it.</summary>
        public virtual T Save()
        {
            if (IsChild)
                throw new InvalidOperationException("A child object is saved through its parent.");
            if (EditLevel > 0)
                throw new InvalidOperationException("An object may not be saved while it is being edited.");
            if (!IsValid && !IsDeleted)
                throw new Rules.ValidationException("Object is not valid and can not be saved.");
            if (IsBusy)
                throw new InvalidOperationException(Properties.Resources.BusyObjectsMayNotBeSaved);
            var result = IsDirty ? (T)DataPortal.Update(this) : (T)this;
            OnSaved(result, null, null);
            return result;
        }

        object ISavable.Save() => Save();

        public event EventHandler<SavedEventArgs> Saved
        {
            add { _saved += value; }
            remove { _saved -= value; }
        }

        protected virtual void OnSaved(T newObject, Exception e, object userState)
        {
            _saved?.Invoke(this, new SavedEventArgs(newObject, e, userState));
        }

        #endregion

        #region Clone

        /// <summary>A deep copy of the object and its children (through serialization).</summary>
        public virtual T Clone() => (T)GetClone();

        object ICloneable.Clone() => GetClone();

        protected virtual object GetClone() => ObjectCloner.Clone(this);

        #endregion
    }
}

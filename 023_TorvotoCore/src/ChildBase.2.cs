/*
 * A child object that keeps a link to one parent, saves and loads that link through an archive,
 * and raises property change events. Setting Parent first calls RemoveChild on the old parent and
 * then AddChild on the new one. A guard flag makes any nested set of Parent during those calls do
 * nothing. Loading restores the parent field directly, without calling either parent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Torvoto.Core
{
    public class ChildBase : IChild, IArchivable, INotifyPropertyChanged
    {
        #region IChild interface implementation

        public virtual IParent Parent
        {
            get { return _parent; }
            set
            {
                // While the flag is set, this setter is inside a parent's RemoveChild or AddChild,
                // so a nested set is ignored instead of recursing.
                if (!_inSettingParent)
                {
                    if (_parent != value)
                    {
                        if (_parent != null)
                        {
                            _inSettingParent = true;
                            _parent.RemoveChild(this);
                            _inSettingParent = false;
                        }

                        if (value != null)
                        {
                            _inSettingParent = true;
                            value.AddChild(this);
                            _inSettingParent = false;
                        }

                        // The field is assigned only after both calls, so Parent still returns the
                        // old parent while RemoveChild and AddChild run.
                        _parent = value;
                    }
                }
            }
        }

        public virtual void OnAttached(IParent parent)
        {
        }

        public virtual void OnDetached(IParent parent)
        {
        }
        #endregion

        #region IArchivable interface implementation

        public virtual void Serialize(Archive ar)
        {
            if (ar.IsWrite)
            {
                // The archive format is a head byte followed by the parent reference, which may be
                // null.
                byte headByte = 1;

                ar.Write(headByte);

                ar.Write((IArchivable)_parent);
            }
            else
            {
                byte headByte = ar.ReadByte();

                // This assigns the field and not the property, so AddChild is not called on the
                // loaded parent, and the head byte is read but not checked.
                _parent = ar.ReadIArchivable() as IParent;
            }
        }
        #endregion

        #region construction
        public ChildBase()
        {
        }
        #endregion

        #region INotifyPropertyChanged interface implementation

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler comparand, value2;
                PropertyChangedEventHandler propertyChanged = _propertyChanged;
                // Lock-free add: the combine is retried until CompareExchange finds the field
                // unchanged since it was read, so concurrent subscriptions are not lost.
                do
                {
                    comparand = propertyChanged;
                    value2 = (PropertyChangedEventHandler)Delegate.Combine(comparand, value);
                    propertyChanged = System.Threading.Interlocked.CompareExchange(ref _propertyChanged, value2, comparand);
                }
                while (propertyChanged != comparand);
            }
            remove
            {
                PropertyChangedEventHandler comparand, value2;
                PropertyChangedEventHandler propertyChanged = _propertyChanged;
                do
                {
                    comparand = propertyChanged;
                    // The same retry loop as add, using Delegate.Remove.
                    value2 = (PropertyChangedEventHandler)Delegate.Remove(comparand, value);
                    propertyChanged = System.Threading.Interlocked.CompareExchange(ref _propertyChanged, value2, comparand);
                }
                while (propertyChanged != comparand);
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region private members

        bool _inSettingParent;

        /// <summary>
        /// Subclasses writing this field directly bypass the setter and its RemoveChild and
        /// AddChild calls.
        /// </summary>
        protected IParent _parent;

        PropertyChangedEventHandler _propertyChanged;
        #endregion
    }
}

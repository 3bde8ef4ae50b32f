using System;
using System.ComponentModel;

namespace Torvoto.Core
{
    /// <summary>
    /// elementarny element (bez elementów potomnych)
    /// </summary>
    public class ChildBase : IChild, IArchivable, INotifyPropertyChanged
    {
        bool _inAttach = false;
        protected IParent _parent;
        /// <summary>
        /// obiekt nadrzędny
        /// </summary>
        public virtual IParent Parent
        {
            get { return this._parent; }
            set
            {
                // Reentrancy guard: RemoveChild or AddChild may set Parent back on this child, and
                // such nested assignments are ignored so they cannot recurse.
                if (_inAttach) return;
                // Assigning the current parent again does nothing, so it is never added twice.
                if (this._parent != value)
                {
                    if (this._parent != null)
                    {
                        _inAttach = true;
                        this._parent.RemoveChild(this);
                        _inAttach = false;
                    }

                    if (value != null)
                    {
                        _inAttach = true;
                        value.AddChild(this);
                        _inAttach = false;
                    }

                    // Assigned only after both calls, so the parent's AddChild and RemoveChild
                    // still see the old value through Parent.
                    this._parent = value;
                }

            }
        }

        /// <summary>
        /// wywoływany, gdy element został dołączony do obiektu nadrzednego
        /// obsługa tego zdarzenia jest podobna do przesłonięcia metody OnParentChanged tyle, że
        /// proces informacji jest prowadzony "od tyłu", czyli najpierw jest wywoływana klasa 
        /// bazowa dla rodzica
        /// </summary>
        /// <param name="parent"></param>
        public virtual void OnAttached(IParent parent)
        {
        }
        /// <summary>
        /// wywoływany, gdy element został odłączony od obiektu nadrzędnego
        /// </summary>
        /// <param name="parent"></param>
        public virtual void OnDetached(IParent parent)
        {
        }

        /// <summary>
        /// serializacja  elementu, po  wczytaniu konieczne  wywołani  this._parent.AddChild(this)
        /// </summary>
        /// <param name="ar"></param>
        public virtual void Serialize(Archive ar)
        {
            if (ar.IsWrite)
            {
                // The write order, a byte then the parent, must match the read order below.
                byte enabled = 1;
                ar.Write(enabled);
                ar.Write(this._parent);
                return;
            }
            // The byte is read only to keep the archive position in step.
            byte _enabled = ar.ReadByte();
            this._parent = ar.ReadIArchivable() as IParent;
        }

        public ChildBase()
        {
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(String propertyName)
        {
            // The event is null when there are no subscribers.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
